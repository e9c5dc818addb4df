/*
 * Detects melee hits. Update waits for the flag check_knifeShoot and a set point in the swing
 * animation, then knife_detect casts short rays from each rays_obj. The first hit plays blood and
 * sends a damage RPC with final argument 3.
 */
using UnityEngine;

public class knife : MonoBehaviour {
    public Transform FPS;
    public GameObject[] rays_obj;
    public LayerMask masklayer1;
    public LayerMask masklayer2;
    public float ray_dis = 1f;
    public int damage = 10;
    public bool check_knifeShoot;
    public network_management script_network;
    public player_anim script_anim;
    public player_shoot script_shoot;
	
    private void Start() {
    }

    private void Update() {
        // Detection waits until clip anims[2] of weapons_anims[12] has played for 0.4 seconds;
        // clearing check_knifeShoot afterwards allows one check per swing.
        if (check_knifeShoot && script_anim.animation[script_anim.weapons_anims[12].anims[2]].time >= 0.4f) {
            knife_detect();
            check_knifeShoot = false;
        }
    }
    public void knife_detect() {
        RaycastHit hit;
        // Rays are tried in array order, and the loop breaks on the first hit, so one swing
        // damages at most one target.
        for (int i = 0; i < rays_obj.Length; i++) {
            Ray ray = new Ray(rays_obj[i].transform.position, rays_obj[i].transform.forward);
            // FPS layer 15 uses masklayer2 and layer 16 uses masklayer1; any other layer never
            // hits.
            if (FPS.gameObject.layer == 15) {
                if (Physics.Raycast(ray, out hit, ray_dis, masklayer2)) {
                    script_shoot.blood.transform.position = hit.point;
                    script_shoot.blood.Play();
                    NetworkViewID vid = hit.collider.GetComponent<parent_viewID>().viewID.viewID;
                    Vector3 pos = FPS.position;
                    script_network.networkView.RPC("shoot_to_player", RPCMode.All, new object[] { pos, hit.point, vid, damage, 3 });
                    break;
                }
            }
            else if (FPS.gameObject.layer == 0x10 && Physics.Raycast(ray, out hit, ray_dis, masklayer1)) {
                script_shoot.blood.transform.position = hit.point;
                script_shoot.blood.Play();
                NetworkViewID vid = hit.collider.GetComponent<parent_viewID>().viewID.viewID;
                Vector3 pos = FPS.position;
                script_network.networkView.RPC("shoot_to_player", RPCMode.All, new object[] { pos, hit.point, vid, damage, 3 });
                break;
            }
        }
    }

}
