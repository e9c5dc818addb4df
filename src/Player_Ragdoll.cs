/*
 * Switches a soldier between an animated body and a physics-driven one on death, and back on
 * respawn, with separate paths for the locally owned player and for remote copies. For remote
 * copies, ragdoll releases the limb rigidbodies at once. For the local player, it holds the body
 * in a standing or sitting pose and swaps to the death camera; after dieTimerAmount seconds
 * counted by dellay_die, die disables the control scripts and releases the limbs. relife undoes
 * this: it makes the limbs kinematic again, restores the saved joint pose, resets health in
 * player_health and clears the die flag in the server's player list. The local path also restores
 * stamina, shot masks, input scripts and ammo, and reselects the first active weapon.
 */
using UnityEngine;
using System.Collections;

public class player_ragdoll : MonoBehaviour
{
    public Transform soldier_parent, red_soldier;
    /// <summary>
    /// joints_pos and joints_rot hold the rest pose by index and must be at least as long as
    /// joints, since relife reads all three with the same index.
    /// </summary>
    public Transform[] joints;
    public Vector3[] joints_pos;
    public Vector3[] joints_rot;
    /// <summary>
    /// Shot masks chosen in relife by Group_player: player_one for group 1, player_two otherwise.
    /// </summary>
    public LayerMask player_one, player_two;
    public GameObject soldier, soldier_mesh, solier_fps, cam_zoom;
    private GameObject first_person;
    public Rigidbody[] rigids;
    public Vector3 reset_pose;
    private player_shoot script_shoot;
    public float dieTimerAmount = 0.2f;
    /// <summary>
    /// Countdown read by dellay_die; ragdoll reloads it from dieTimerAmount before each start.
    /// </summary>
    private float die_timer = 0.2f;
    private FPSInputController script_fps;
    private MouseLook script_look;
    private CharacterMotor script_motor;
    private player_controller script_controller;
    private player_health script_health;
    private Server script_server;
    private player_anim script_anim;
    public GUI2D_Name script_name;

    // Use this for initialization
    void Start()
    {
        first_person = gameObject;
        // Collects every child rigidbody; later loops release or freeze only those tagged as
        // blood_ body parts.
        rigids = GetComponentsInChildren<Rigidbody>();
        script_shoot = GetComponent<player_shoot>();
        script_fps = GetComponent<FPSInputController>();
        script_look = GetComponent<MouseLook>();
        script_motor = GetComponent<CharacterMotor>();
        script_controller = GetComponent<player_controller>();
        script_health = GetComponent<player_health>();
        script_anim = red_soldier.GetComponent<player_anim>();
        script_server = GameObject.Find("server").GetComponent<Server>();
        // The owner's mesh goes on layer 10, remote copies on layer 9.
        if (soldier_parent.networkView.isMine)
        {
            soldier_mesh.layer = 10;
        }
        else
        {
            soldier_mesh.layer = 9;
        }
    }


    public void ragdoll()
    {
        // Remote copies stop animating and hand the tagged limbs to physics straight away.
        if (!soldier_parent.networkView.isMine)
        {
            soldier.animation.enabled = false;
            foreach (Rigidbody rb in rigids)
            {
                if (rb.gameObject.tag == "blood_chest" ||
                    rb.gameObject.tag == "blood_head" ||
                    rb.gameObject.tag == "blood_belly" ||
                    rb.gameObject.tag == "blood_leg" ||
                    rb.gameObject.tag == "blood_shoulder" ||
                    rb.gameObject.tag == "blood_forearm" ||
                    rb.gameObject.tag == "blood_shin"
                )
                {
                    rb.isKinematic = false;
                }
            }
        }
        else
        {
            // The local death sequence runs only while both groups hold at least one player;
            // otherwise this call gives the local player no death camera and no delayed ragdoll.
            if (script_server.groupOneCount >= 1 && script_server.groupTwoCount >= 1)
            {
                audio.enabled = false;
                soldier.animation.enabled = true;
                // The pose follows the stance kept by player_controller, and the body holds it
                // until die releases the limbs.
                if (script_controller.player_state == "sit")
                {
                    soldier.animation.CrossFade("sit_stay", 0.05f);
                }
                else
                {
                    soldier.animation.CrossFade("stay", 0.05f);
                }
                solier_fps.SetActive(false);
                cam_zoom.SetActive(true);
                script_server.joysticks.SetActive(false);
                cam_zoom.GetComponent<camera_ads>().die_mode();
                                // Restarting from dieTimerAmount (default 0.2 s) means a value
                                // left over from an earlier death can't shorten the delay.
                                die_timer = dieTimerAmount;
                StartCoroutine(dellay_die());
            }
        }
    }


    /// <summary>
    /// Reached when dellay_die's countdown ends. It disables movement, look, input and shooting,
    /// releases the tagged limbs, and turns animation off last so it no longer drives the bones.
    /// </summary>
    void die()
    {
        StopCoroutine("dellay_die");
        script_controller.enabled = false;
        script_fps.enabled = false;
        script_look.enabled = false;
        script_motor.enabled = false;
        script_shoot.enabled = false;
        foreach (Rigidbody rb in rigids)
        {
            if (rb.gameObject.tag == "blood_chest" ||
                rb.gameObject.tag == "blood_head" ||
                rb.gameObject.tag == "blood_belly" ||
                rb.gameObject.tag == "blood_leg" ||
                rb.gameObject.tag == "blood_shoulder" ||
                rb.gameObject.tag == "blood_forearm" ||
                rb.gameObject.tag == "blood_shin"
            )
			{
                rb.isKinematic = false;
			}
		}
		soldier.animation.enabled = false;
    }

    public void relife()
    {

        // For remote copies, only visuals, health and the server's die flag are reset; the remote
        // path of ragdoll disabled no scripts, so none are re-enabled here.
        if (!soldier_parent.networkView.isMine)
        {
            script_name.enabled = true;
            foreach (Rigidbody rb in rigids)
            {
                if (rb.gameObject.tag == "blood_chest" ||
                    rb.gameObject.tag == "blood_head" ||
                    rb.gameObject.tag == "blood_belly" ||
                    rb.gameObject.tag == "blood_leg" ||
                    rb.gameObject.tag == "blood_shoulder" ||
                    rb.gameObject.tag == "blood_forearm" ||
                    rb.gameObject.tag == "blood_shin"
                )
                {
                    // Kinematic again, so animation rather than physics moves the limbs.
                    rb.isKinematic = true;
                }
            }
            soldier.transform.localPosition = reset_pose;
            soldier.transform.localEulerAngles = new Vector3(0, 0, 0);
            script_health.HP = 100;
            script_health.HP_S = 100;
            script_health.die = false;
            // FindIndex returns -1 when this view isn't listed; then only local state is reset.
            int index = script_server.players_toalInfo.FindIndex(item => item.playerView == soldier_parent.networkView.viewID);
            if (index != -1)
            {
                script_server.players_toalInfo[index].die = false;
            }
            // Restores each bone from the stored rest pose, undoing the ragdoll's displacement.
            for (int i = 0; i < joints.Length; i++)
            {
                joints[i].localPosition = joints_pos[i];
                joints[i].localEulerAngles = joints_rot[i];
            }
            soldier.animation.enabled = true;
            if (script_controller.player_state == "sit")
            {
                soldier.animation.CrossFade("sit_stay", 0.05f);
            }
            else
            {
                soldier.animation.CrossFade("stay", 0.05f);
            }
        }
        else
        {
            audio.enabled = true;
			if (script_server.Group_player == 1)
			{
				script_shoot.mask_layer_shoot = player_one;
			}

			else
			{
				script_shoot.mask_layer_shoot = player_two;
			}
         
            // Any exception from hiding cam_zoom is swallowed so the rest of the respawn still
            // runs.
            try
            {
                cam_zoom.SetActive(false);
                
            }
            catch
            {

            }
            script_server.next_btn.enable = false;
            script_server.menu_btn.enable = true;
            soldier_mesh.GetComponent<SkinnedMeshRenderer>().enabled = true;
            foreach (Rigidbody rb in rigids)
            {
                if (rb.gameObject.tag == "blood_chest" ||
                rb.gameObject.tag == "blood_head" ||
                rb.gameObject.tag == "blood_belly" ||
                rb.gameObject.tag == "blood_leg" ||
                rb.gameObject.tag == "blood_shoulder" ||
                rb.gameObject.tag == "blood_forearm" ||
                rb.gameObject.tag == "blood_shin"
            )
            {
                rb.isKinematic = true;
                // Limb colliders go to layer 11 for group 1 and to layer 12 otherwise.
                if (script_server.Group_player == 1)
                {
                    rb.gameObject.layer = 11;
                }
                else
                {
                    rb.gameObject.layer = 12;
                }

            }
            }
            soldier.transform.localPosition = reset_pose;
            soldier.transform.localEulerAngles = new Vector3(0, 0, 0);
            script_controller.enabled = true;
            script_fps.enabled = true;
            script_look.enabled = true;
            script_motor.enabled = true;
            script_shoot.enabled = true;
            // Full health and stamina on the local respawn; the remote path resets only HP.
            script_health.HP = 100;
            script_health.HP_S = 100;
            script_health.PW = 100;
            script_health.PW_S = 100;
            script_health.die = false;
            int index = script_server.players_toalInfo.FindIndex(item => item.playerView == soldier_parent.networkView.viewID);
            if (index != -1)
            {
                script_server.players_toalInfo[index].die = false;
            }
            for (int i = 0; i < script_shoot.weapon.Length; i++)
            {
                if (script_shoot.weapon[i].kheshab_num_S != 0)
                {
                    // Refills ammo. For example, kheshab_num_S of 4 and kheshab_S of 30 give 30
                    // loaded in bullet_num_S and 90 in total_bullet_S. Weapons with kheshab_num_S
                    // of 0 keep their counts.
                    script_shoot.weapon[i].total_bullet_S = ((script_shoot.weapon[i].kheshab_num_S - 1) * script_shoot.weapon[i].kheshab_S);
                    script_shoot.weapon[i].bullet_num_S = script_shoot.weapon[i].kheshab_S;
                }
            }
            for (int i = 0; i < joints.Length; i++)
            {
                joints[i].localPosition = joints_pos[i];
                joints[i].localEulerAngles = joints_rot[i];
            }
            soldier.animation.enabled = true;
            if (script_controller.player_state == "sit")
            {
                soldier.animation.CrossFade("sit_stay", 0.05f);
            }
            else
            {
                soldier.animation.CrossFade("stay", 0.05f);
            }
            solier_fps.SetActive(true);

            // Selects active_weapons[1, 0] between two selections of active_weapons[0, 0], calling
            // change_weapon after each, so the player ends holding the first slot's weapon with
            // activeWeaponNum set to match.
            script_shoot.weapon_num = script_shoot.active_weapons[0, 0];
            script_shoot.con_weapon = script_shoot.active_weapons[0, 0];
            script_shoot.change_weapon();
            script_shoot.weapon_num = script_shoot.active_weapons[1, 0];
            script_shoot.con_weapon = script_shoot.active_weapons[1, 0];
            script_shoot.change_weapon();
            script_shoot.weapon_num = script_shoot.active_weapons[0, 0];
            script_shoot.con_weapon = script_shoot.active_weapons[0, 0];
            script_shoot.change_weapon();
            script_shoot.activeWeaponNum = script_shoot.active_weapons[0, 0];
            script_anim.audio.Stop();
            script_anim.reset_cam_pos();
        }
    }

    /// <summary>
    /// Counts die_timer down by frame time, then calls die; 0.2 s at 60 fps is about 12 frames.
    /// </summary>
    IEnumerator dellay_die()
    {
        while (die_timer > 0)
        {
            die_timer -= Time.deltaTime;
            yield return null;
        }
        die();
    }
}
