/*
 * Reads crouch, jump and forward input each frame and sets the CharacterMotor's speed limits for
 * walking, crouching or sprinting, keeping player_state at "stay" or "sit". Sprinting needs
 * forward input above 2, no shooting, and stamina left in player_health's PW_S. The x scale of
 * cube_follower carries the stance as a marker: 1 for walk, 1.001 for run, 1.002 for sit. Standing
 * up goes through dellay_stand, which waits before restoring walk speed and re-enabling jumping,
 * so a player who has just risen can't sprint or jump at once.
 */
using UnityEngine;
using System.Collections;
public class player_controller : MonoBehaviour
{
    public Transform first_person, soldier, soldier_handle, cube_follower;
    [HideInInspector]
    public bool sit_down;
    private bool sit_con;
    public bool run;
    private CharacterController ch_controller;
    private CharacterMotor ch_motor;
    public FPSInputController script_FPS;
    private player_anim script_anim;
    private player_health script_health;
    public float walk_speed = 7f;
    public float run_speed = 12f;
    public float sit_speed = 4f;
    public float sit_down_speed = 2f;
    [HideInInspector]
    public string player_state = "stay";
    private string con_state = "stay";
    /// <summary>
    /// Countdown used by dellay_stand; it starts at 0.7 and is reset to stand_dellay_amount after
    /// each delay.
    /// </summary>
    private float stand_dellay = 0.7f;
    public float stand_dellay_amount = 0.7f;
    public bool can_sit = true;
    // Use this for initialization
    void Start()
    {

        ch_controller = first_person.GetComponent<CharacterController>();
        ch_motor = first_person.GetComponent<CharacterMotor>();
        script_anim = soldier.GetComponent<player_anim>();
        script_health = first_person.GetComponent<player_health>();
        ch_motor.movement.maxForwardSpeed = walk_speed;
        ch_motor.movement.maxSidewaysSpeed = walk_speed;
        ch_motor.movement.maxBackwardsSpeed = walk_speed;
        if (cube_follower)
        {
            // Sets the stance marker (x scale) of cube_follower to 1, walk, keeping its y and z.
            cube_follower.localScale = new Vector3(1, cube_follower.localScale.y, cube_follower.localScale.z);
        }

    }

    // Update is called once per frame
    void Update()
    {


        if (ch_controller.isGrounded)
        {
            //sit

            if (Input.GetKeyDown(KeyCode.C) || sit_con != sit_down)
            {
                // Stance changes are refused while running; a pending sit_down change stays
                // different from sit_con and is applied once running stops.
                if (!script_anim.run_anim)
                {
                    sit_con = sit_down;
                    if (player_state == "stay")
                    {
                        player_state = "sit";
                        ch_motor.movement.maxForwardSpeed = sit_speed;
                        ch_motor.movement.maxSidewaysSpeed = sit_speed;
                        ch_motor.movement.maxBackwardsSpeed = sit_speed;
                        if (cube_follower)
                        {
                            cube_follower.localScale = new Vector3(1.002f, cube_follower.localScale.y, cube_follower.localScale.z);
                        }
                        // Jumping stays off while crouched, and the sprint branch below uses
                        // jumping.enabled to tell a finished stand-up from a crouch.
                        ch_motor.jumping.enabled = false;
                    }
                    else
                    {
                        player_state = "stay";
                        // player_state flips to "stay" at once, but speed and jumping wait for
                        // dellay_stand.
                        StartCoroutine(dellay_stand());
                    }
                }
            }

            if (Input.GetKey(KeyCode.Space))
            {
                if (player_state == "sit")
                {
                    player_state = "stay";
                    StartCoroutine(dellay_stand());
                }
            }

            if (player_state == "sit")
            {
                // Slides the body handle toward y -0.7 while sitting and 0.16 otherwise, at
                // sit_down_speed per second; at the default 2, the full 0.86 change takes about
                // 0.43 s.
                soldier_handle.localPosition = Vector3.MoveTowards(soldier_handle.localPosition, new Vector3(soldier_handle.localPosition.x, -0.7f, soldier_handle.localPosition.z), sit_down_speed * Time.deltaTime);
            }
            else
            {
                soldier_handle.localPosition = Vector3.MoveTowards(soldier_handle.localPosition, new Vector3(soldier_handle.localPosition.x, 0.16f, soldier_handle.localPosition.z), sit_down_speed * Time.deltaTime);
            }
            // Sprint request: forward input above 2, neither shoot_anim nor IE_shoot_pos set, and
            // stamina above zero.
            if (script_FPS.directionVector.z > 2 && !script_anim.shoot_anim && !script_anim.IE_shoot_pos && script_health.PW_S > 0)
            {
                // A crouched player asking to sprint is stood up first; sprint speed applies only
                // after dellay_stand re-enables jumping.
                if (!ch_motor.jumping.enabled && player_state == "sit")
                {
                    player_state = "stay";
                    StartCoroutine(dellay_stand());
                }
                else if (ch_motor.jumping.enabled)
                {
                    ch_motor.movement.maxForwardSpeed = run_speed;
                    ch_motor.movement.maxSidewaysSpeed = run_speed;
                    ch_motor.movement.maxBackwardsSpeed = run_speed;
                    script_anim.shoot_state = false;
                    if (cube_follower)
                    {
                        cube_follower.localScale = new Vector3(1.001f, cube_follower.localScale.y, cube_follower.localScale.z);
                    }
                }
            }
            else
            {
                // Falls back to walk speed only when standing with the stand-up delay finished;
                // crouch speed is left in place.
                if (player_state == "stay" && ch_motor.jumping.enabled)
                {
                    ch_motor.movement.maxForwardSpeed = walk_speed;
                    ch_motor.movement.maxSidewaysSpeed = walk_speed;
                    ch_motor.movement.maxBackwardsSpeed = walk_speed;
                    if (cube_follower)
                    {
                        cube_follower.localScale = new Vector3(1, cube_follower.localScale.y, cube_follower.localScale.z);
                    }
                }
            }
        }
        else
        {
            //barghasti
            soldier_handle.localPosition = Vector3.MoveTowards(soldier_handle.localPosition, new Vector3(soldier_handle.localPosition.x, 0.16f, soldier_handle.localPosition.z), sit_down_speed * Time.deltaTime);
            // In the air, the body handle returns to standing height and speed drops to walk
            // unless the run animation is on.
            if (player_state == "stay" && !script_anim.run_anim)
            {
                ch_motor.movement.maxForwardSpeed = walk_speed;
                ch_motor.movement.maxSidewaysSpeed = walk_speed;
                ch_motor.movement.maxBackwardsSpeed = walk_speed;
                if (cube_follower)
                {
                    cube_follower.localScale = new Vector3(1, cube_follower.localScale.y, cube_follower.localScale.z);
                }
            }
        }


    }

    /// <summary>
    /// Waits until stand_dellay drops below zero, so slightly longer than the delay value, then
    /// applies whatever stance player_state holds by then; if the player crouched again during the
    /// wait, sit speed and the sit marker are applied again.
    /// </summary>
    public IEnumerator dellay_stand()
    {
        while (stand_dellay >= 0)
        {
            stand_dellay -= Time.deltaTime;
            yield return null;
        }
        // Reset before the stance is applied, so the next stand-up waits the full
        // stand_dellay_amount.
        stand_dellay = stand_dellay_amount;
        if (player_state == "stay")
        {
            ch_motor.movement.maxForwardSpeed = walk_speed;
            ch_motor.movement.maxSidewaysSpeed = walk_speed;
            ch_motor.movement.maxBackwardsSpeed = walk_speed;
            if (cube_follower)
            {
                cube_follower.localScale = new Vector3(1, cube_follower.localScale.y, cube_follower.localScale.z);
            }
            ch_motor.jumping.enabled = true;
        }
        else
        {
            player_state = "sit";
            ch_motor.movement.maxForwardSpeed = sit_speed;
            ch_motor.movement.maxSidewaysSpeed = sit_speed;
            ch_motor.movement.maxBackwardsSpeed = sit_speed;
            if (cube_follower)
            {
                cube_follower.localScale = new Vector3(1.002f, cube_follower.localScale.y, cube_follower.localScale.z);
            }
            ch_motor.jumping.enabled = false;
        }
    }
}
