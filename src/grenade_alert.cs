/*
 * Runs a grenade from throw to explosion. drop() starts a coroutine that waits out
 * drop_time_lentgh, shows and detaches the grenade, and pushes it with force. It also sets start,
 * which FixedUpdate turns into an explode_time countdown. explode plays a pooled effect, and on
 * the owner it sends a damage RPC for each reachable collider in the blast sphere. It then returns
 * the grenade to its hidden, held pose. While the grenade is live, remote copies track whether the
 * local player is inside explode_radius and add or remove a warning indicator for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class grenade_alert : MonoBehaviour {
    private TrailRenderer trailrenderer;
    private bool start;
    private bool check_time;
    private float start_time;
    private float actual_time;
    public LayerMask maskLayer;
    public LayerMask maskLayer2;
    public Vector3 def_pose;
    public Quaternion def_rot;
    public Vector3 def_scale;
    public Transform real_player;
    public Transform target;
    public NetworkView view;
    public bool find_player;
    public Transform kamar;
    public Transform soldier_handle;
    public Transform FPS;
    public Transform grenade_pose;
    public MeshRenderer body;
    public MeshRenderer daste;
    public MeshRenderer halghe;
    private float drop_time;
    private bool player_in;
    private bool within_radius;
    private Server script_server;
    public pool_manager pool_script;
    public network_management script_network;
    public player_shoot script_shoot;
    public weapons_network script_weaponNetwork;
    public player_anim script_anim;
    public int damage = 70;
    public float drop_time_lentgh = 1f;
    public float explode_time = 3f;
    public float explode_radius = 10f;
    public float drop_force = 2000.0f;
    public float max_force = 750.0f;
    public float limit_distanc = 12f;
	
    /// <summary>
    /// Records the held pose so that explode can return the grenade to its hand position; the trail
    /// stays off until the grenade is thrown.
    /// </summary>
    private void Start() {
        pool_script = GameObject.Find("pool_manager").GetComponent<pool_manager>();
        def_pose = base.transform.localPosition;
        def_rot = base.transform.localRotation;
        def_scale = base.transform.localScale;
        trailrenderer = base.GetComponent<TrailRenderer>();
        trailrenderer.enabled = false;
        script_server = GameObject.Find("server").GetComponent<Server>();
        real_player = script_server.real_player;
        target = real_player.GetComponent<server_link>().Fps_Controller;
    }

    private void FixedUpdate() {
        // Only remote copies of a live grenade check the local player's distance; which mask is
        // used depends on whether the FPS layer is 15 or 16.
        if (!view.isMine && find_player) {
            if (FPS.gameObject.layer == 15) {
                within_radius = false;
                Collider[] collider_array = Physics.OverlapSphere(base.transform.position, explode_radius, maskLayer2);
                for (int i = 0; i < collider_array.Length; i++) {
                    // within_radius is rebuilt on every tick and becomes true only when one of the
                    // overlapped colliders is the target's own transform.
                    if (collider_array[i].transform == target.transform) {
                        within_radius = true;
                    }
                }
            }
            if (FPS.gameObject.layer == 0x10) {
                within_radius = false;
                Collider[] collider_array_2 = Physics.OverlapSphere(base.transform.position, explode_radius, maskLayer);
                for (int j = 0; j < collider_array_2.Length; j++) {
                    if (collider_array_2[j].transform == target.transform) {
                        within_radius = true;
                    }
                }
            }
            // player_in makes the indicator calls fire only on change: the indicator is added once
            // when the player enters the radius and removed once on leaving, keyed by this
            // grenade's view ID.
            if (!player_in) {
                if (within_radius) {
                    player_in = true;
                    real_player.GetComponent<shoot_alert>().addGrenadeIndicator(base.transform, view.viewID);
                }
            }
            else if (player_in && !within_radius) {
                player_in = false;
                real_player.GetComponent<shoot_alert>().removeGrenadeIndicator(view.viewID);
            }
        }
        // drop_timer sets start, and the time is taken here on the next physics tick. With
        // explode_time at 3, the first FixedUpdate more than 3 seconds later explodes the grenade,
        // and only once, because check_time is cleared first.
        if (start) {
            start_time = Time.time;
            check_time = true;
            start = false;
        }
        if (check_time) {
            actual_time = Time.time - start_time;
            if (actual_time > explode_time) {
                check_time = false;
                explode();
            }
        }
    }

    /// <summary>
    /// Starts the delay before release; the grenade stays in hand for drop_time_lentgh seconds.
    /// </summary>
    public void drop() {
        drop_time = drop_time_lentgh;
        StartCoroutine(drop_timer());
    }
    private void explode() {
        // Pooled explosions are used in turn: parenting one and zeroing its local position moves
        // it onto the grenade, and unparenting leaves it there while the grenade resets.
        pool_script.explosion[pool_script.explosion_num].transform.parent = base.transform;
        pool_script.explosion[pool_script.explosion_num].transform.localPosition = new Vector3(0f, 0f, 0f);
        pool_script.explosion[pool_script.explosion_num].transform.parent = null;
        pool_script.explosion[pool_script.explosion_num].Play();
        base.audio.Play();
        pool_script.explosion_num++;
        // The index wraps at particle_max; with 5, it runs 0, 1, 2, 3, 4, 0.
        if (pool_script.explosion_num >= pool_script.particle_max) {
            pool_script.explosion_num = 0;
        }
        // Only the owner applies damage, so each hit is sent once and reaches all peers through
        // the RPC.
        if (view.isMine) {
            if (FPS.gameObject.layer == 15) {
                RaycastHit hit;
                Collider[] collider_array = Physics.OverlapSphere(base.transform.position, explode_radius, maskLayer2);
                for (int i = 0; i < collider_array.Length; i++) {
                    // A collider counts only if the first thing on the line from the grenade
                    // shares its root name, so cover blocks damage. Each overlapped collider that
                    // passes sends its own RPC.
                    if (Physics.Linecast(base.transform.position, collider_array[i].transform.position, out hit) && hit.collider.transform.root.name == collider_array[i].transform.root.name) {
                        script_shoot.blood.transform.position = hit.point;
                        script_shoot.blood.Play();
                        NetworkViewID vid = hit.collider.GetComponent<parent_viewID>().viewID.viewID;
                        Vector3 pos = base.transform.position;
                        script_network.networkView.RPC("shoot_to_player", RPCMode.All, new object[] { pos, hit.point, vid, damage, 2 });
                    }
                }
            }
            if (FPS.gameObject.layer == 0x10) {
                RaycastHit hit;
                Collider[] collider_array = Physics.OverlapSphere(base.transform.position, explode_radius, maskLayer);
                for (int j = 0; j < collider_array.Length; j++) {
                    if (Physics.Linecast(base.transform.position, collider_array[j].transform.position, out hit) && hit.collider.transform.root.name == collider_array[j].transform.root.name) {
                        script_shoot.blood.transform.position = hit.point;
                        script_shoot.blood.Play();
                        NetworkViewID vid = hit.collider.GetComponent<parent_viewID>().viewID.viewID;
                        Vector3 pos = base.transform.position;
                        script_network.networkView.RPC("shoot_to_player", RPCMode.All, new object[] { pos, hit.point, vid, damage, 2 });
                    }
                }
            }
        }
        // Every copy, the owner included, removes its indicator and goes back to the held, hidden,
        // kinematic state, ready for the next drop.
        real_player.GetComponent<shoot_alert>().removeGrenadeIndicator(view.viewID);
        find_player = false;
        within_radius = false;
        player_in = false;
        base.rigidbody.isKinematic = true;
        base.collider.enabled = false;
        trailrenderer.enabled = false;
        base.transform.parent = grenade_pose;
        base.transform.localPosition = def_pose;
        base.transform.localRotation = def_rot;
        body.enabled = false;
        daste.enabled = false;
        halghe.enabled = false;
    }
	
    private IEnumerator drop_timer() {

        // Counts down by frame time, so the release happens on the first frame after the delay has
        // run out.
        while(drop_time > 0f) {
            drop_time -= Time.deltaTime;
            yield return null;
        }
        body.enabled = true;
        daste.enabled = true;
        halghe.enabled = true;
        base.transform.parent = null;
        start = true;
        base.rigidbody.isKinematic = false;
        if (view.isMine) {
            // The owner throws along soldier_handle and remote copies throw along kamar. The force
            // depends on the angle between FPS.forward and that transform. A local x angle of 0 to
            // 90 takes the first branch: with drop_force 2000 and an angle of 20, the forward
            // force is 2000 - 100 = 1900, plus an upward force of 1000.
            float angle = Vector3.Angle(FPS.forward, soldier_handle.forward);
            if (soldier_handle.localEulerAngles.x >= 0f && soldier_handle.localEulerAngles.x <= 90f) {
                base.rigidbody.AddForce(soldier_handle.transform.forward * (drop_force - angle * 5f));
                base.rigidbody.AddForce((Vector3.up * drop_force / 2f));
            }
            else {
                // Here the force grows with the angle and is capped at max_force; with the
                // defaults of 2000 and 750, the sum is never below 750, so 750 is used.
                if ((drop_force + angle * 10f) < max_force) {
                    base.rigidbody.AddForce(soldier_handle.transform.forward * (drop_force + angle * 10f));
                }
                else {
                    base.rigidbody.AddForce(soldier_handle.transform.forward * max_force);
                }
                base.rigidbody.AddForce((Vector3.up * drop_force / 2f));
            }
        }
        else {
            float angle = Vector3.Angle(FPS.forward, kamar.forward);
            if (kamar.localEulerAngles.x >= 0f && kamar.localEulerAngles.x <= 90f) {
                base.rigidbody.AddForce(kamar.transform.forward * (drop_force - angle * 5f));
                base.rigidbody.AddForce((Vector3.up * drop_force / 2f));
            }
            else {
                if ((drop_force + angle * 10f) < max_force) {
                    base.rigidbody.AddForce(kamar.transform.forward * (drop_force + angle * 10f));
                }
                else {
                    base.rigidbody.AddForce(kamar.transform.forward * max_force);
                }
                base.rigidbody.AddForce((Vector3.up * drop_force / 2f));
            }
        }
        // The collider and trail come on after the forces are applied, and find_player lets remote
        // copies begin the radius check.
        base.collider.enabled = true;
        trailrenderer.enabled = true;
        find_player = true;
        // After release, the owner switches to the weapon in active_weapons[0, 0] and keeps the
        // previous one in last_weapon; remote copies pass the same slot to weapon networking.
        if (view.isMine) {
            script_shoot = target.GetComponent<player_shoot>();
            script_shoot.weapon_num = script_shoot.active_weapons[0, 0];
            script_shoot.last_weapon = script_shoot.con_weapon;
            script_shoot.con_weapon = script_shoot.weapon_num;
            script_shoot.change_weapon();
            script_anim.stay_anim();
        }
        else {
            script_weaponNetwork.change_weapon_alert(script_shoot.active_weapons[0, 0]);
        }
    }
}
