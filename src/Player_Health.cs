/*
 * Tracks the player's health and stamina, each held twice: a plain int (HP, PW) and an ObscuredInt
 * copy (HP_S, PW_S) that the checks actually read. Update drains stamina one point per frame while
 * a held jump is still gaining extra height. When the player is grounded and walking or still,
 * Update launches increase_PW to refill it, and decrease_PW drains it while sprinting. Both
 * coroutines share the PW_STEP frame counter and the start flag, which marks a refill as running
 * and stops Update from starting another. damage and self_damage lower health; the first drop to
 * zero sets die and, on the owning client, broadcasts player_die through the server's network
 * view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class player_health : MonoBehaviour
{

    public Transform soldier_parent, fps_controller, soldier_fps;
    /// <summary>
    /// Frame counter shared by decrease_PW and increase_PW; set to -10 when stamina runs out, so
    /// the next refill waits 13 frames (from -10 up to 3) before adding its first point.
    /// </summary>
    private int PW_STEP;
    public int HP = 100;
    public int PW = 100;
    /// <summary>
    /// Obscured copies that the death and stamina checks read; plain HP and PW are changed in step
    /// beside them.
    /// </summary>
    public ObscuredInt HP_S = 100;
    public ObscuredInt PW_S = 100;
    /// <summary>
    /// die blocks a second death report; start is true while a refill launched from Update is
    /// expected to run.
    /// </summary>
    public bool die, start;
    private network_management script_network;
    private server_link script_server_link;
    private Server script_server;
    private player_anim script_anim;
    private player_controller script_controller;
    private CharacterMotor ch_motor;
    private FPSInputController script_fps;
    private Ammo_Box script_ammo;
    public player_ragdoll script_ragdoll;
    // Use this for initialization
    void Start()
    {
        script_network = soldier_parent.GetComponent<network_management>();
        script_server_link = soldier_parent.GetComponent<server_link>();
        script_server = GameObject.Find("server").GetComponent<Server>();
        script_anim = soldier_fps.GetComponent<player_anim>();
        script_controller = fps_controller.GetComponent<player_controller>();
        ch_motor = fps_controller.GetComponent<CharacterMotor>();
        script_fps = fps_controller.GetComponent<FPSInputController>();
        script_ammo = GameObject.Find("trigger_ammo").GetComponent<Ammo_Box>();
        script_ragdoll = GetComponent<player_ragdoll>();
        ObscuredInt.SetNewCryptoKey(666);


    }

    // Update is called once per frame
    void Update()
    {
        // While a jump is held in the air, stamina pays for the extra height instead of
        // regenerating.
        if (ch_motor.jumping.jumping && ch_motor.jumping.holdingJumpButton)
        {
            StopCoroutine("increase_PW");
            // Drains only inside the extra-height window: extraHeight divided by the base jump's
            // vertical speed, counted from lastStartTime.
            if (Time.time < ch_motor.jumping.lastStartTime + ch_motor.jumping.extraHeight / ch_motor.CalculateJumpVerticalSpeed(ch_motor.jumping.baseHeight))
            {
                // One point per frame, so a PW_S of 3 is spent after three frames of held jump.
                PW--;
                PW_S--;
                // Clearing start ends a running increase_PW loop at its next check and lets Update
                // start a fresh one later.
                start = false;

                // On running out, stamina is clamped to zero, further jumps are blocked through
                // power_enough, and a sprinting player drops back to walk speed.
                if (PW_S <= 0)
                {
                    PW = 0;
                    PW_S = 0;
                    ch_motor.jumping.power_enough = false;
                    PW_STEP = -10;
                    if (script_anim.run_anim)
                    {
                        ch_motor.movement.maxForwardSpeed = script_controller.walk_speed;
                        ch_motor.movement.maxSidewaysSpeed = script_controller.walk_speed;
                        ch_motor.movement.maxBackwardsSpeed = script_controller.walk_speed;
                        // Crossfades to the current weapon's first animation unless kheshab_anim
                        // is set.
                        if (!script_anim.kheshab_anim)
                        {
                            script_anim.animation.CrossFade(script_anim.weapons_anims[script_anim.anim_num].anims[0], 0.15f);
                        }
                    }
                    StopCoroutine("decrease_PW");
                    script_anim.run_anim = false;

                    StartCoroutine(increase_PW());
                }
            }
        }
        else
        {
            // Refill starts only when none is marked running, the player isn't sprinting and is
            // grounded; forward input below 2 sits under the threshold above which
            // player_controller starts a sprint.
            if (!start && !script_anim.run_anim && ch_motor.grounded)
            {
                if (script_fps.directionVector.z < 2)
                {
                    start = true;
                    StartCoroutine(increase_PW());
                }
            }
        }
    }

    /// <summary>
    /// HP_S alone decides death, and die lets only the first lethal hit count. For example, HP_S of
    /// 30 hit for 45 goes to -15, is clamped to 0, sets die and, on the owner, sends player_die
    /// with killer_viewID and kill_state. Later hits while die is set only clamp.
    /// </summary>
    public void damage(int damage_amount, NetworkViewID killer_viewID, int kill_state)
    {
        HP -= damage_amount;
        HP_S -= damage_amount;
        if (HP <= 0)
        {
            HP = 0;
        }
        if (HP_S <= 0)
        {
            HP_S = 0;
        }
        if (HP_S <= 0 && !die)
        {
            HP_S = 0;
            die = true;

            // Only the owning client broadcasts, so each death is announced by a single peer.
            if (soldier_parent.networkView.isMine)
            {
                // Clears the local player's reload and full-ammo state on its death so these flags
                // are clear at respawn.
                script_ammo.reloading = false;
                script_ammo.full_ammo = false;
                script_ammo.not_allow = false;
                script_server.networkView.RPC("player_die", RPCMode.All, killer_viewID, soldier_parent.networkView.viewID, kill_state);
            }
        }
    }

    /// <summary>
    /// Same flow as damage, but the player is reported as their own killer with kill_state 0, and
    /// the ammo flags are left unchanged.
    /// </summary>
    public void self_damage(int damage_amount)
    {
        HP -= damage_amount;
        HP_S -= damage_amount;
        if (HP <= 0)
        {
            HP = 0;
        }
        if (HP_S <= 0)
        {
            HP_S = 0;
        }
        if (HP_S <= 0 && !die)
        {
            HP_S = 0;
            die = true;

            if (soldier_parent.networkView.isMine)
            {
                script_server.networkView.RPC("player_die", RPCMode.All, soldier_parent.networkView.viewID, soldier_parent.networkView.viewID, 0);
            }
        }
    }
    
    /// <summary>
    /// Sprint drain: one point every 5 frames while run_anim is set or the run_camera clip still
    /// plays, so a full 100 points lasts about 500 frames.
    /// </summary>
    public IEnumerator decrease_PW()
    {
        while (PW_S > 0 && (script_anim.run_anim || script_anim.cam_handle3.animation.IsPlaying("run_camera")))
        {
            PW_STEP++;
            if (PW_STEP >= 5)
            {
                PW--;
                PW_S--;
                start = false;
                PW_STEP = 0;
            }
            yield return null;
        }

        if (PW_S <= 0)
        {
            PW = 0;
            PW_S = 0;
            ch_motor.jumping.power_enough = false;
        }

        // The loop can end with run_anim still set only when stamina hit zero, so walk speed and
        // the weapon's first animation are restored here.
        if (script_anim.run_anim)
        {
            ch_motor.movement.maxForwardSpeed = script_controller.walk_speed;
            ch_motor.movement.maxSidewaysSpeed = script_controller.walk_speed;
            ch_motor.movement.maxBackwardsSpeed = script_controller.walk_speed;
            if (!script_anim.kheshab_anim)
            {
                script_anim.animation.CrossFade(script_anim.weapons_anims[script_anim.anim_num].anims[0], 0.15f);
            }
        }
        StopCoroutine("decrease_PW");
        script_anim.run_anim = false;
        // Same -10 penalty as in Update, delaying the next refill.
        if (PW_S == 0)
        {
            PW_STEP = -10;
        }
    }

    /// <summary>
    /// Refill: one point every 3 frames while below 100, not sprinting, grounded and start still
    /// set; 0 to 100 takes about 300 frames. Every point gained re-allows jumping through
    /// power_enough.
    /// </summary>
    public IEnumerator increase_PW()
    {
        while (PW_S < 100 && !script_anim.run_anim && ch_motor.grounded && start)
        {
            PW_STEP++;
            if (PW_STEP >= 3)
            {
                PW++;
                PW_S++;
                PW_STEP = 0;
                ch_motor.jumping.power_enough = true;
            }
            yield return null;
        }

        if (PW_S >= 100)
        {
            PW = 100;
            PW_S = 100;
        }
        // Clearing start lets Update launch the next refill once conditions hold again.
        start = false;
        StopCoroutine("increase_PW");
    }
}
