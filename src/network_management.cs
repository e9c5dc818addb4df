/*
 * Drives one networked player. The owning instance writes its camera pitch into cube_follower's y
 * scale. Remote copies show the third-person body, move Fps_Controller toward cube_follower at a
 * speed chosen by cube_follower's x scale (1, 1.001 or 1.002), and in check_transform turn that
 * value back into kamar's pitch and pick walk, run or sit_walk animations. Position is checked
 * about every 0.1 s. The RPC methods handle hits, death ragdoll, respawn, team layers with chat
 * messages, starting position and jumping.
 */
using UnityEngine;

public class network_management : MonoBehaviour
{
    public Transform third_person;
    public Transform first_person;
    public Transform kamar;
    public Transform fps_soldier;
    public Transform Fps_Controller;
    public Transform cube_follower;

    private bool follow_cube;

    private Vector3 pos;
    private Vector3 pos_con;
    private float pos_con_x;
    private float pos_con_z;

    private Vector3 scale;
    private Vector3 scale_con;

    private anim_control script_anim_control;
    private player_shoot script_shoot;
    private shoot_alert script_alert;
    private player_controller script_controller;
    private weapons_network script_weapon;
    private player_health script_health;
    public player_ragdoll script_ragdoll;
    private EasyJoystick script_joystick;
    private server_link script_link;
    private Server script_server;
    private pool_manager script_pool;

    void Start()
    {

        // References are cached once. These components must exist on the assigned transforms, or
        // later calls through them throw.
        script_anim_control = third_person.GetComponent<anim_control>();
        script_controller = Fps_Controller.GetComponent<player_controller>();
        script_shoot = Fps_Controller.GetComponent<player_shoot>();
        script_health = Fps_Controller.GetComponent<player_health>();
        script_ragdoll = Fps_Controller.GetComponent<player_ragdoll>();

        script_weapon = GetComponent<weapons_network>();
        script_link = GetComponent<server_link>();
        script_alert = GetComponent<shoot_alert>();

        // Objects named "server" and "pool_manager" must exist in the scene when Start runs, or
        // GameObject.Find returns null and this line throws.
        script_server = GameObject.Find("server").GetComponent<Server>();
        script_pool = GameObject.Find("pool_manager").GetComponent<pool_manager>();

        // pos_con and its x/z copies start at this object's position. Update then overwrites pos
        // with Fps_Controller.position each frame.
        pos = transform.position;
        pos_con = pos;
        pos_con_x = pos_con.x;
        pos_con_z = pos_con.z;

        // Only copies owned by another peer show the third-person model and follow cube_follower.
        if (!networkView.isMine)
        {
            third_person.gameObject.SetActive(true);
            follow_cube = true;
        }

    }

    /// <summary>
    /// This is a countdown. check_transform runs the first frame the timer drops below zero, and
    /// then the timer resets, so checks come about every 0.1 s plus one frame.
    /// </summary>
    private float timer_check_pos = 0.1f;

    void Update()
    {
        if (!networkView.isMine)
        {
            pos = Fps_Controller.position;

            if (timer_check_pos >= 0)
            {
                timer_check_pos -= Time.deltaTime;
            }
            else
            {
                check_transform();
                timer_check_pos = 0.1f;
            }

            // The x scale is compared exactly: 1 moves at 8 units/s, 1.001 at 10 and 1.002 at 3.
            // Any other value leaves the position alone this frame, while rotation eases in at the
            // same rate in all three cases.
            if (follow_cube)
            {
                if (cube_follower.localScale.x == 1f)
                {
                    Fps_Controller.localPosition = Vector3.MoveTowards(Fps_Controller.localPosition, cube_follower.localPosition, Time.deltaTime * 8);
                    Fps_Controller.localRotation = Quaternion.Slerp(Fps_Controller.localRotation, cube_follower.localRotation, Time.deltaTime * 10);
                }

                if (cube_follower.localScale.x == 1.001f)
                {
                    Fps_Controller.localPosition = Vector3.MoveTowards(Fps_Controller.localPosition, cube_follower.localPosition, Time.deltaTime * 10);
                    Fps_Controller.localRotation = Quaternion.Slerp(Fps_Controller.localRotation, cube_follower.localRotation, Time.deltaTime * 10);
                }

                if (cube_follower.localScale.x == 1.002f)
                {
                    Fps_Controller.localPosition = Vector3.MoveTowards(Fps_Controller.localPosition, cube_follower.localPosition, Time.deltaTime * 3);
                    Fps_Controller.localRotation = Quaternion.Slerp(Fps_Controller.localRotation, cube_follower.localRotation, Time.deltaTime * 10);
                }


                // If the model falls more than 20 units behind, for example after a respawn
                // teleport, it snaps to the target instead of gliding across the map.
                if (Vector3.Distance(Fps_Controller.localPosition, cube_follower.localPosition) > 20)
                {
                    Fps_Controller.localPosition = cube_follower.localPosition;
                }
            }
        }
        else
        {
            pos = Fps_Controller.position;
            if (timer_check_pos >= 0)
            {
                timer_check_pos -= Time.deltaTime;
            }
            else
            {
                check_transform();
                timer_check_pos = 0.1f;
            }

            // Pitch is packed as 1 + angle/100000. For example, 30° becomes 1.0003, and a look up
            // reported by Unity as 350° becomes 1.0035. Near 1 a float resolves about 1.2e-7, so
            // the decoded angle is accurate to about 0.012°.
            float kamar_set = 1 + (fps_soldier.localEulerAngles.x / 100000f);

            // Unity's null check also catches a cube_follower that has been destroyed.
            if (cube_follower)
            {
                cube_follower.localScale = new Vector3(cube_follower.localScale.x, kamar_set, cube_follower.localScale.z);
            }
        }
    }

    /// <summary>
    /// Remote copies first turn the y scale back into an angle, (y − 1) × 100000, for kamar's x
    /// rotation. Movement is then compared with the last sample, and only a change in x or z
    /// counts, so purely vertical motion keeps the current animation.
    /// </summary>
    public void check_transform()
    {
        if (cube_follower)
        {
            if (!networkView.isMine)
            {
                Vector3 kamar_angles = new Vector3((cube_follower.localScale.y - 1) * 100000, kamar.localEulerAngles.y, kamar.localEulerAngles.z);
                kamar.localEulerAngles = kamar_angles;
            }

            if (pos_con != pos)
            {
                pos_con = pos;

                if (pos_con_x != pos_con.x || pos_con_z != pos_con.z)
                {
                    pos_con_x = pos_con.x;
                    pos_con_z = pos_con.z;

                    if (cube_follower.localScale.x == 1)
                    {

                        // The IsPlaying check keeps the 0.2 s crossfade from restarting on every
                        // check while the clip is already running.
                        if (!third_person.animation.IsPlaying("walk"))
                        {
                            script_anim_control.anim_play("walk", 0.2f);
                        }
                    }
                    else if (cube_follower.localScale.x == 1.001f)
                    {
                        if (!third_person.animation.IsPlaying("run"))
                        {
                            script_anim_control.anim_play("run", 0.2f);
                        }
                    }
                    else if (cube_follower.localScale.x == 1.002f)
                    {

                        if (!third_person.animation.IsPlaying("sit_walk"))
                        {
                            script_anim_control.anim_play("sit_walk", 0.2f);
                        }
                    }
                }

            }
            else if (pos_con == pos)
            {
                // When standing still, x scale 1 plays stay_ready and 1.002 plays sit_stay. With
                // 1.001 no idle clip is chosen, so the last animation keeps playing.
                if (cube_follower.localScale.x == 1)
                {
                    if (!third_person.animation.IsPlaying("stay_ready"))
                    {
                        script_anim_control.anim_play("stay_ready", 0.2f);
                    }
                }

                if (cube_follower.localScale.x == 1.002f)
                {
                    if (!third_person.animation.IsPlaying("sit_stay"))
                    {
                        script_anim_control.anim_play("sit_stay", 0.2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// viewID names the player who was hit. That player gets a shot indicator at shoot_position and
    /// takes the damage, with this view's id passed as the source. Only non-owned copies place
    /// pooled blood at hit_point.
    /// </summary>
    [RPC]
    public void shoot_to_player(Vector3 shoot_position, Vector3 hit_point, NetworkViewID viewID, int damage, int kill_state)
    {
        NetworkView nView;
        nView = NetworkView.Find(viewID);

        nView.gameObject.GetComponent<network_management>().script_alert.addShootIndicator(shoot_position);
        nView.gameObject.GetComponent<network_management>().script_health.damage(damage, networkView.viewID, kill_state);

        if (!networkView.isMine)
        {
            script_pool.blood[script_pool.blood_num].transform.position = hit_point;
            script_pool.blood[script_pool.blood_num].Play();
            script_pool.blood[script_pool.blood_num].GetComponent<particle_stop>().check_alive();

            // Blood effects are reused in a ring. With 100 pooled systems, the 101st hit wraps
            // blood_num to 0 and replays the first one.
            script_pool.blood_num++;
            if (script_pool.blood_num >= script_pool.blood.Count)
            {
                script_pool.blood_num = 0;
            }
        }
    }

    /// <summary>
    /// Ragdolls whichever player the viewID finds, which may not be this object.
    /// </summary>
    [RPC]
    public void player_die(NetworkViewID viewID)
    {
        NetworkView nView;
        nView = NetworkView.Find(viewID);

        nView.gameObject.GetComponent<network_management>().script_ragdoll.ragdoll();
    }

    [RPC]
    public void player_relife()
    {
        Fps_Controller.gameObject.GetComponent<player_ragdoll>().relife();
    }

    /// <summary>
    /// Changes layers for the group and then posts a join line in two forms, rich text and plain.
    /// Group 1 uses colour ffbe00 with messageWords[1], and every other group uses white with
    /// messageWords[2]. messageWords needs at least 10 entries because index 9 is read.
    /// </summary>
    [RPC]
    public void player_setLayer(int group, string name)
    {
        GetComponent<server_link>().set_layers(group);

        if (group == 1)
        {
            script_server.addNewMessageEvent("<b><color=#78a35b>" + script_server.messageWords[9] + "</color> <color=#ffbe00>" + script_server.messageWords[1] + "</color> <color=#78a35b>" + script_server.messageWords[8] + "</color> <color=#ffbe00>" + name + "</color></b>", script_server.messageWords[9] + " " + script_server.messageWords[1] + " " + script_server.messageWords[8] + " " + name);
        }
        else
        {
            script_server.addNewMessageEvent("<b><color=#78a35b>" + script_server.messageWords[9] + "</color> <color=#ffffff>" + script_server.messageWords[2] + "</color> <color=#78a35b>" + script_server.messageWords[8] + "</color> <color=#ffffff>" + name + "</color></b>", script_server.messageWords[9] + " " + script_server.messageWords[2] + " " + script_server.messageWords[8] + " " + name);
        }
    }

    [RPC]
    public void player_setLayer_die(int group, int group_one_numbers, int group_two_numbers)
    {
        // The team counts are stored on the Server before set_layers_die runs for the group.
        script_server.groupOneCount = group_one_numbers;
        script_server.groupTwoCount = group_two_numbers;


        GetComponent<server_link>().set_layers_die(group);
    }

    /// <summary>
    /// Sets this object's local position directly, with no smoothing.
    /// </summary>
    [RPC]
    void first_pos(Vector3 pose)
    {
        transform.localPosition = pose;
    }

    [RPC]
    void jump()
    {
        script_anim_control.jump();
    }


}
