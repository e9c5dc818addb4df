/*
 * Drives the first-person weapon, camera-sway and footstep behaviour of the player. Each frame
 * Update reads input, the CharacterMotor's current forward speed and the ammo counts on
 * player_shoot, then cross-fades legacy Animation clips on this object, on the current weapon
 * model and on cam_handle3. Per-weapon clip names, speeds and poses come from
 * weapons_anims[anim_num], and anim_num is re-synced to script_shoot.weapon_num on reload, on
 * speed change and in change_weapon. Reloads, aim-in/aim-out moves and the delayed return to
 * running run as coroutines guarded by bool flags, so a second one is not started while one is in
 * progress. reset_cam_pos snaps the pose back to rest and clears those flags.
 */
using UnityEngine;
using System.Collections;

public class player_anim : MonoBehaviour
{
    public Transform first_person;
    public Transform red_soldier;
    public AudioSource kheshab_audioSource;
    public Transform body_graphic;
    public Transform cam_handle3;
    public Transform cam_handle4;
    /// <summary>
    /// Reload request. Update honours it like the R key and then clears it on every frame where
    /// shoot_anim is false, so a request set from outside lasts one frame.
    /// </summary>
    public bool reload;
    public bool run_anim;
    public bool kheshab_anim;
    public bool shoot_anim;
    /// <summary>
    /// True while the aimed pose is held or being entered; Update pairs it with shoot_state to
    /// decide whether to start cam_pos_shoot or cam_pos_normal.
    /// </summary>
    public bool shoot_pos;
    /// <summary>
    /// When true, Update skips all input and only unwinds aim, run and sway state.
    /// </summary>
    public bool lockMoment;
    public int anim_num;
    /// <summary>
    /// Per-weapon data, indexed like weapons. anims[0] is the idle clip, anims[1] the run clip,
    /// anims[2] the reload clip (knife_shoot also plays it), and anims[3] the clip snipe_shoot
    /// plays. The array must be at least as long as weapons.
    /// </summary>
    public anim_class[] weapons_anims;
    public Transform[] weapons;
    public AudioClip[] audio_clips;
    [HideInInspector]
    public int audio_levelnum;
    /// <summary>
    /// These three flags record which sway/footstep state was last entered, so clips and audio
    /// start only on a change of state and not on every frame.
    /// </summary>
    private bool stay_anim_cam;
    private bool walk_anim_cam;
    private bool run_anim_cam;
    private float timer_move;
    /// <summary>
    /// Shared by cam_pos_shoot and cam_pos_normal; starting either one resets it to time_to_move.
    /// </summary>
    private float timer_move_shoot;
    /// <summary>
    /// Aim request set from outside; Update turns it into an aim-in or aim-out move.
    /// </summary>
    public bool shoot_state;
    /// <summary>
    /// IE_shoot_pos and IE_normal_pos are true while the matching coroutine runs, and each blocks
    /// the opposite transition from starting.
    /// </summary>
    public bool IE_shoot_pos;
    public bool IE_normal_pos;
    private float run_anim_dellay;

    private player_controller script_controller;
    private CharacterController ch_controller;
    public FPSInputController script_FPS;
    private CharacterMotor ch_motor;
    private player_shoot script_shoot;
    private MouseLook script_look;
    private MouseLook script_look2;
    private player_health script_health;
    /// <summary>
    /// Last seen maxForwardSpeed. Update compares it with the motor's current value to detect a
    /// walk/run switch. Awake overwrites the initial 7.
    /// </summary>
    float con_speed = 7;
    [System.Serializable]
    public class anim_class
    {
        public float stay_speed;
        public float stay_fade;
        public float reload_speed, reload_fade;
        public float run_speed;
        public float run_fade;
        public float shoot_speed;
        /// <summary>
        /// Seconds that each camera/weapon move coroutine keeps stepping.
        /// </summary>
        public float time_to_move = 0.2f;
        /// <summary>
        /// Field of view that cam_pos_shoot eases the main camera toward while aiming.
        /// </summary>
        public float zoom_nehsnae = 50;

        public string[] anims = new string[0];
        public Vector3 cam_pos;
        public Vector3 cam_rot;
        public Vector3 cam_pos_shoot;
        public Vector3 cam_rot_shoot;
        public Vector3 weapon_pos_shoot;
        public Vector3 weapon_rot_shoot;

        public Vector3 weapon_pos_normal;
        public Vector3 weapon_rot_normal;
    }
    void Awake()
    {
        script_controller = first_person.GetComponent<player_controller>();
        ch_controller = first_person.GetComponent<CharacterController>();
        ch_motor = first_person.GetComponent<CharacterMotor>();
        script_shoot = first_person.GetComponent<player_shoot>();
        script_look = GetComponent<MouseLook>();
        script_look2 = first_person.GetComponent<MouseLook>();
        script_health = first_person.GetComponent<player_health>();



        switch (Application.loadedLevelName)
        {
            case "S3":
                audio_levelnum = 4;
                break;
        }


        // Applies each weapon's idle, run and reload speeds to this object's clips once, and puts
        // the reload clip on layer 0. Each entry needs at least three anims.
        for (int weapon = 0; weapon < weapons.Length; weapon++)
        {
            animation[weapons_anims[weapon].anims[0]].speed = weapons_anims[weapon].stay_speed;
            animation[weapons_anims[weapon].anims[1]].speed = weapons_anims[weapon].run_speed;
            animation[weapons_anims[weapon].anims[2]].speed = weapons_anims[weapon].reload_speed;
            animation[weapons_anims[weapon].anims[2]].layer = 0;
            // The weapon model at index 12 is skipped here, so its own reload clip speed is not
            // set.
            if (weapon != 12)
            {
                weapons[weapon].animation[weapons_anims[weapon].anims[2]].speed = weapons_anims[weapon].reload_speed;
            }
        }
        cam_handle3.animation["run_camera"].speed = 1.5f;
        // Seeds con_speed with the current speed, so the first Update does not read a speed
        // change.
        con_speed = ch_motor.movement.maxForwardSpeed;


        anim_num = script_shoot.weapon_num;
        // Starts the equipped weapon's idle clip and moves the camera and weapon into its rest
        // pose.
        animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
        timer_move = weapons_anims[anim_num].time_to_move;
        StartCoroutine(cam_pos());
    }

    void Update()
    {
        if (!lockMoment)
        {
            if (!shoot_anim)
            {
                if (Input.GetKeyDown("r") || reload)
                {
                    // A reload starts only with reserve ammo left, a magazine below capacity and
                    // no reload running. For example, with bullet_num_S 10, kheshab_S 30 and
                    // total_bullet_S 50, it starts; with a full magazine of 30 it does not.
                    if (script_shoot.weapon[script_shoot.weapon_num].total_bullet_S > 0 && script_shoot.weapon[script_shoot.weapon_num].bullet_num_S < script_shoot.weapon[script_shoot.weapon_num].kheshab_S && !kheshab_anim)
                    {
                        reload = false;


                        anim_num = script_shoot.weapon_num;

                        animation[weapons_anims[anim_num].anims[2]].speed = weapons_anims[anim_num].reload_speed;
                        animation.CrossFade(weapons_anims[anim_num].anims[2], weapons_anims[anim_num].reload_fade);

                        weapons[anim_num].animation[weapons_anims[anim_num].anims[2]].speed = weapons_anims[anim_num].reload_speed;
                        // Rewinding to 0 makes the weapon model's reload clip restart from its
                        // beginning even if it was partly played.
                        weapons[anim_num].animation[weapons_anims[anim_num].anims[2]].time = 0;
                        weapons[anim_num].animation.CrossFade(weapons_anims[anim_num].anims[2], 0.4f);

                        kheshab_anim = true;
                        StartCoroutine(kheshab());
                    }
                }
                // Holding fire with an empty magazine and reserve left starts the same reload. The
                // body reload clip keeps whatever speed it was last given here or in Awake.
                if (Input.GetKey("mouse 0") && !kheshab_anim && script_shoot.weapon[script_shoot.weapon_num].total_bullet_S > 0 && script_shoot.weapon[script_shoot.weapon_num].bullet_num_S == 0)
                {
                    // Clearing shoot_state makes the aim logic below leave the aimed pose.
                    shoot_state = false;
                    reload = false;

                    anim_num = script_shoot.weapon_num;

                    animation.CrossFade(weapons_anims[anim_num].anims[2], 0.4f);



                    weapons[anim_num].animation[weapons_anims[anim_num].anims[2]].speed = weapons_anims[anim_num].reload_speed;
                    weapons[anim_num].animation[weapons_anims[anim_num].anims[2]].time = 0;
                    weapons[anim_num].animation.CrossFade(weapons_anims[anim_num].anims[2], 0.4f);

                    kheshab_anim = true;
                    StartCoroutine(kheshab());
                }
                reload = false;
            }

            // Walk/run handling runs only on frames where the motor speed changed since the last
            // check, or while touch_shoot is set.
            if (con_speed != ch_motor.movement.maxForwardSpeed || script_shoot.touch_shoot)
            {
                con_speed = ch_motor.movement.maxForwardSpeed;
                anim_num = script_shoot.weapon_num;
                // Enters the run animation only at exactly run_speed, with PW_S nonzero and
                // touch_shoot not set. During a reload only run_anim is set, and kheshab later
                // resumes running through go_run.
                if (con_speed == script_controller.run_speed && !run_anim && script_health.PW_S != 0 && !script_shoot.touch_shoot)
                {
                    run_anim = true;
                    if (!kheshab_anim)
                    {
                        if (!animation.IsPlaying(weapons_anims[anim_num].anims[0]))
                        {
                            animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
                        }
                        animation.CrossFade(weapons_anims[anim_num].anims[1], 0.15f);
                        // The PW drain runs as a coroutine on player_health, so it continues
                        // independently of this script.
                        script_health.StartCoroutine(script_health.decrease_PW());
                    }

                }
                else if ((con_speed == script_controller.walk_speed && run_anim) || script_shoot.touch_shoot)
                {
                    run_anim = false;
                    if (!kheshab_anim && !shoot_anim)
                    {

                        animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
                    }
                }

            }
            // Sway and footsteps are chosen only on the ground with the jump finished; otherwise
            // the branch at the bottom settles to rest once.
            if (ch_controller.isGrounded && ch_motor.stopJump)
            {

                // Input counts as movement when either axis of the direction vector exceeds 0.1.
                if ((Mathf.Abs(script_FPS.directionVector.z) > 0.1f || Mathf.Abs(script_FPS.directionVector.x) > 0.1f))
                {
                    // Run sway needs run speed and forward input. Sideways or backward movement at
                    // run speed falls to the walk branches.
                    if (con_speed == script_controller.run_speed && script_FPS.directionVector.z > 0.1f)
                    {
                        cam_handle3.animation["run_camera"].speed = 1.5f;
                        cam_handle3.animation.CrossFade("run_camera", 0.4f);
                        // The run loop uses audio_clips[1 + audio_levelnum], for example index 1
                        // normally or 5 in "S3", and it is not started during a reload.
                        if (!run_anim_cam && !kheshab_anim)
                        {
                            run_anim_cam = true;
                            walk_anim_cam = false;
                            audio.loop = true;
                            audio.clip = audio_clips[1 + audio_levelnum];
                            audio.Play();
                        }
                    }
                    else if (cam_handle3.animation.IsPlaying("run_camera"))
                    {
                        cam_handle3.animation.CrossFade("stay_run_camera", 0.1f);
                    }
                    else if (!cam_handle3.animation.IsPlaying("walk_camera") && !shoot_pos)
                    {
                        cam_handle3.animation.CrossFade("walk_camera", 0.2f);

                        run_anim_cam = false;
                    }
                    else if (!cam_handle3.animation.IsPlaying("walk_camera_zoom") && shoot_pos)
                    {
                        cam_handle3.animation.CrossFade("walk_camera_zoom", 0.2f);
                    }
                    stay_anim_cam = false;
                    // The run_camera check keeps the walk loop from replacing the run loop while
                    // the run sway is still playing.
                    if (!walk_anim_cam && !kheshab_anim && !cam_handle3.animation.IsPlaying("run_camera"))
                    {
                        walk_anim_cam = true;
                        run_anim_cam = false;
                        audio.loop = true;
                        audio.clip = audio_clips[0 + audio_levelnum];
                        audio.Play();
                    }
                }
                else if (!stay_anim_cam)
                {
                    stay_anim_cam = true;
                    if (!shoot_state)
                    {
                        cam_handle3.animation.CrossFade("stay_camera", 0.1f);
                    }
                    else
                    {
                        cam_handle3.animation.CrossFade("stay_run_camera", 0.1f);
                    }
                    walk_anim_cam = false;
                    run_anim_cam = false;

                    // When the motor has raised playSound, a one-shot clip plays and the flag is
                    // cleared. The index is 3 when audio_levelnum is 0, and 3 + (4 - 1) = 6 in
                    // "S3".
                    if (ch_motor.playSound)
                    {
                        if (audio_levelnum != 0)
                        {
                            audio.clip = audio_clips[3 + (audio_levelnum - 1)];
                        }
                        else
                        {
                            audio.clip = audio_clips[3];
                        }
                        audio.loop = false;
                        audio.Play();
                        ch_motor.playSound = false;
                    }
                    else
                    {
                        audio.Stop();
                    }
                }
                else if (ch_motor.playSound)
                {
                    if (audio_levelnum != 0)
                    {
                        audio.clip = audio_clips[3 + (audio_levelnum - 1)];
                    }
                    else
                    {
                        audio.clip = audio_clips[3];
                    }
                    audio.loop = false;
                    audio.Play();
                    ch_motor.playSound = false;
                }
            }
            else if (!stay_anim_cam)
            {
                stay_anim_cam = true;
                if (!shoot_state)
                {
                    cam_handle3.animation.CrossFade("stay_camera", 0.1f);
                }
                else
                {
                    cam_handle3.animation.CrossFade("stay_run_camera", 0.1f);
                }
                walk_anim_cam = false;
                run_anim_cam = false;
                if (ch_motor.stopJump && !kheshab_anim)
                {
                    audio.Stop();
                }
            }

            // Aim-in is allowed only when requested and not during aim-out, a reload, running or a
            // pending reload request.
            if (shoot_state && !IE_normal_pos && !kheshab_anim && !run_anim && !reload)
            {
                if (!shoot_pos)
                {
                    // Switches the idle sway to its aimed variant, so the sway matches the zoomed
                    // view.
                    if (cam_handle3.animation.IsPlaying("stay_camera"))
                    {
                        cam_handle3.animation.CrossFade("stay_run_camera", 0.1f);
                    }
                    shoot_pos = true;
                    timer_move_shoot = weapons_anims[anim_num].time_to_move;
                    IE_shoot_pos = true;
                    StartCoroutine(cam_pos_shoot());
                }
            }
            else if (!IE_shoot_pos)
            {
                if (!shoot_state || run_anim || reload)
                {
                    if (shoot_pos)
                    {
                        if (cam_handle3.animation.IsPlaying("stay_run_camera"))
                        {
                            cam_handle3.animation.CrossFade("stay_camera", 0.1f);
                        }
                        shoot_pos = false;
                        timer_move_shoot = weapons_anims[anim_num].time_to_move;
                        IE_normal_pos = true;
                        StartCoroutine(cam_pos_normal());
                    }
                }
            }

        }
        else
        {
            // When the player is locked, aim (once its aim-in move ends), run and movement sway are
            // all undone, and the footstep audio is silenced once.
            if (shoot_pos && !IE_shoot_pos)
            {
                shoot_pos = false;
                timer_move_shoot = weapons_anims[anim_num].time_to_move;
                IE_normal_pos = true;
                StartCoroutine(cam_pos_normal());
            }
            if (run_anim)
            {
                run_anim = false;
                animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
            }
            if (!stay_anim_cam)
            {
                stay_anim_cam = true;
                cam_handle3.animation.CrossFade("stay_camera", 0.1f);
                walk_anim_cam = false;
                run_anim_cam = false;
                audio.Stop();
            }
        }
    }

    /// <summary>
    /// Plays the weapon's fourth clip once at shoot_speed. shoot_anim blocks reload handling in
    /// Update until stay_anim clears it.
    /// </summary>
    public void snipe_shoot()
    {
        shoot_anim = true;

        animation[weapons_anims[anim_num].anims[3]].wrapMode = WrapMode.Once;
        animation[weapons_anims[anim_num].anims[3]].speed = weapons_anims[anim_num].shoot_speed;
        animation.CrossFade(weapons_anims[anim_num].anims[3], 0.15f);
    }
    /// <summary>
    /// Plays the reload slot clip once at shoot_speed. For anim_num 12 it also hands the
    /// player_shoot reference to the knife component on that model and sets its check flag.
    /// </summary>
    public void knife_shoot()
    {
        shoot_anim = true;

        animation[weapons_anims[anim_num].anims[2]].wrapMode = WrapMode.Once;
        animation[weapons_anims[anim_num].anims[2]].speed = weapons_anims[anim_num].shoot_speed;
        animation.CrossFade(weapons_anims[anim_num].anims[2], 0.15f);

        if (anim_num == 12)
        {
            weapons[12].GetComponent<knife>().script_shoot = script_shoot;
            weapons[12].GetComponent<knife>().check_knifeShoot = true;
        }
    }
    /// <summary>
    /// Returns to the current weapon's idle clip and clears shoot_anim, which lets Update handle
    /// reloads again.
    /// </summary>
    public void stay_anim()
    {
        animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
        shoot_anim = false;
    }

    /// <summary>
    /// Any clip other than audio_clips[0] to [6] is stopped, so footstep loops keep playing across
    /// a weapon change. audio_clips must hold at least seven entries.
    /// </summary>
    public void change_weapon(int weapon_num)
    {
        if (audio.isPlaying && 
            audio.clip != audio_clips[0] && 
            audio.clip != audio_clips[1] && 
            audio.clip != audio_clips[2] && 
            audio.clip != audio_clips[3] && 
            audio.clip != audio_clips[4] && 
            audio.clip != audio_clips[5] && 
            audio.clip != audio_clips[6])
        {
            audio.Stop();
        }

        anim_num = weapon_num;
        // A weapon change while aimed starts the aim-out move with the new weapon's time_to_move.
        if (shoot_pos)
        {
            shoot_pos = false;
            timer_move_shoot = weapons_anims[anim_num].time_to_move;
            IE_normal_pos = true;
            StartCoroutine(cam_pos_normal());
        }

        animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
        timer_move = weapons_anims[anim_num].time_to_move;
        StartCoroutine(cam_pos());
    }


    /// <summary>
    /// Reload coroutine, started with kheshab_anim already set. It waits for the body reload clip
    /// to finish, then moves ammo from reserve to magazine.
    /// </summary>
    IEnumerator kheshab()
    {
        // The reload sound and the stop of red_soldier's loop apply only to weapon indices 0 to
        // 11.
        if (anim_num <= 11)
        {
            red_soldier.audio.loop = false;

            walk_anim_cam = false;
            run_anim_cam = false;

            kheshab_audioSource.clip = script_shoot.weapon[script_shoot.weapon_num].reload;
            kheshab_audioSource.loop = false;
            kheshab_audioSource.Play();
        }

        // Polls each frame until the body reload clip stops playing.
        while (animation.IsPlaying(weapons_anims[anim_num].anims[2]))
        {
            yield return null;
        }
        // reset_cam_pos clears kheshab_anim, and in that case no ammo is transferred.
        if (kheshab_anim)
        {
            animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);

            int konuni_masraf = script_shoot.weapon[script_shoot.weapon_num].bullet_num_S;
            // kheshab is the number of rounds needed to fill the magazine; with capacity 30 and 10
            // loaded it is 20.
            int kheshab = script_shoot.weapon[script_shoot.weapon_num].kheshab_S - konuni_masraf;
            // With a reserve of at least a full magazine, the gap is taken from reserve: a reserve
            // of 50 with 10 loaded leaves 30 in reserve and 30 loaded.
            if (script_shoot.weapon[script_shoot.weapon_num].total_bullet_S >= script_shoot.weapon[script_shoot.weapon_num].kheshab_S)
            {
                script_shoot.weapon[script_shoot.weapon_num].total_bullet_S -= kheshab;
                script_shoot.weapon[script_shoot.weapon_num].bullet_num_S = script_shoot.weapon[script_shoot.weapon_num].kheshab_S;
            }
            else if (script_shoot.weapon[script_shoot.weapon_num].total_bullet_S <= kheshab)
            {
                script_shoot.weapon[script_shoot.weapon_num].bullet_num_S += script_shoot.weapon[script_shoot.weapon_num].total_bullet_S;
                script_shoot.weapon[script_shoot.weapon_num].total_bullet_S = 0;
            }
            else
            {
                script_shoot.weapon[script_shoot.weapon_num].total_bullet_S -= kheshab;
                script_shoot.weapon[script_shoot.weapon_num].bullet_num_S = script_shoot.weapon[script_shoot.weapon_num].kheshab_S;
            }
        }
        kheshab_anim = false;
        // If the player was running, the run clip is resumed after a 0.2 second delay through
        // go_run.
        if (con_speed == script_controller.run_speed)
        {

            animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
            run_anim_dellay = 0.2f;
            StartCoroutine(go_run());
        }
        else if (con_speed == script_controller.walk_speed)
        {
            animation.CrossFade(weapons_anims[anim_num].anims[0], 0.15f);
        }
    }
    /// <summary>
    /// Counts run_anim_dellay down by frame time, then starts the run clip and the PW drain only if
    /// the speed is still run_speed and PW_S is nonzero.
    /// </summary>
    IEnumerator go_run()
    {
        while (run_anim_dellay > 0)
        {
            run_anim_dellay -= Time.deltaTime;
            yield return null;
        }
        if (con_speed == script_controller.run_speed && script_health.PW_S != 0)
        {
            animation.CrossFade(weapons_anims[anim_num].anims[1], 0.15f);
            script_health.StartCoroutine(script_health.decrease_PW());
        }
    }
    /// <summary>
    /// Rest-pose move for time_to_move seconds. Each frame the field of view closes a quarter of
    /// its gap to 60 (40, then 45, then 48.75), positions step 10.2 units per second, and rotation
    /// slerps with factor deltaTime × 40.
    /// </summary>
    IEnumerator cam_pos()
    {
        while (timer_move > 0)
        {
            timer_move -= Time.deltaTime;
            Camera.mainCamera.fieldOfView = Camera.mainCamera.fieldOfView - (Camera.mainCamera.fieldOfView - 60) / 4;
            cam_handle4.localPosition = Vector3.MoveTowards(cam_handle4.localPosition, weapons_anims[anim_num].cam_pos, Time.deltaTime * 10.2f);
            cam_handle4.localEulerAngles = Vector3.MoveTowards(cam_handle4.localEulerAngles, weapons_anims[anim_num].cam_rot, Time.deltaTime * 10.2f);
            weapons[anim_num].localPosition = Vector3.MoveTowards(weapons[anim_num].localPosition, weapons_anims[anim_num].weapon_pos_normal, Time.deltaTime * 10.2f);
            weapons[anim_num].localRotation = Quaternion.Slerp(weapons[anim_num].localRotation, Quaternion.Euler(weapons_anims[anim_num].weapon_rot_normal), Time.deltaTime * 40);
            yield return null;
        }
        StopCoroutine("cam_pos");
    }
    /// <summary>
    /// Aim-in move. Look sensitivity drops from 4 to 2, and the view eases toward zoom_nehsnae
    /// while the camera and weapon slerp toward their shoot poses.
    /// </summary>
    IEnumerator cam_pos_shoot()
    {
        script_shoot.normal_view = false;
        script_look.sensitivityX = 2;
        script_look.sensitivityY = 2;
        script_look2.sensitivityX = 2;
        while (timer_move_shoot > 0)
        {
            timer_move_shoot -= Time.deltaTime;
            Camera.mainCamera.fieldOfView = Camera.mainCamera.fieldOfView - (Camera.mainCamera.fieldOfView - weapons_anims[anim_num].zoom_nehsnae) / 4;
            cam_handle4.localPosition = Vector3.Slerp(cam_handle4.localPosition, weapons_anims[anim_num].cam_pos_shoot, Time.deltaTime * 10);
            weapons[anim_num].localPosition = Vector3.Slerp(weapons[anim_num].localPosition, weapons_anims[anim_num].weapon_pos_shoot, Time.deltaTime * 10);
            weapons[anim_num].localRotation = Quaternion.Slerp(weapons[anim_num].localRotation, Quaternion.Euler(weapons_anims[anim_num].weapon_rot_shoot), Time.deltaTime * 40);
            // For snipe weapons, when at most 0.2 seconds of the move remain, the body and weapon
            // are hidden and shoot_view is set. This runs once, because shoot_view is then true.
            if (timer_move_shoot <= 0.2f && !script_shoot.shoot_view && script_shoot.weapon[script_shoot.weapon_num].snipe)
            {
                body_graphic.gameObject.SetActiveRecursively(false);
                weapons[anim_num].gameObject.SetActiveRecursively(false);
                script_shoot.shoot_view = true;
                script_shoot.alpha_neshane = 0;
            }
            yield return null;
        }
        // Clearing IE_shoot_pos lets Update start aim-out again.
        IE_shoot_pos = false;
        StopCoroutine("cam_pos_shoot");
    }
    /// <summary>
    /// Aim-out move. It restores sensitivity 4 and, if a snipe view hid the body, shows the body
    /// and weapon again, hides this weapon's muzzle object and clears shoot_view.
    /// </summary>
    IEnumerator cam_pos_normal()
    {
        script_shoot.normal_view = true;
        script_look.sensitivityX = 4;
        script_look.sensitivityY = 4;
        script_look2.sensitivityX = 4;
        if (!body_graphic.gameObject.active)
        {
            body_graphic.gameObject.SetActiveRecursively(true);
            weapons[anim_num].gameObject.SetActiveRecursively(true);
            script_shoot.muzzles_obj[anim_num].gameObject.SetActiveRecursively(false);
            script_shoot.shoot_view = false;
            script_shoot.normal_view = true;
        }

        while (timer_move_shoot > 0)
        {
            timer_move_shoot -= Time.deltaTime;
            Camera.mainCamera.fieldOfView = Camera.mainCamera.fieldOfView - (Camera.mainCamera.fieldOfView - 60) / 4;
            // The return move steps 10.2 units per second, as cam_pos does, so within time_to_move
            // the camera and weapon reach their rest pose.
            cam_handle4.localPosition = Vector3.MoveTowards(cam_handle4.localPosition, weapons_anims[anim_num].cam_pos, Time.deltaTime * 10.2f);
            weapons[anim_num].localPosition = Vector3.MoveTowards(weapons[anim_num].localPosition, weapons_anims[anim_num].weapon_pos_normal, Time.deltaTime * 10.2f);
            weapons[anim_num].localRotation = Quaternion.Slerp(weapons[anim_num].localRotation, Quaternion.Euler(weapons_anims[anim_num].weapon_rot_normal), Time.deltaTime * 40);
            yield return null;
        }
        // Clearing IE_normal_pos lets Update start aim-in again.
        IE_normal_pos = false;
        StopCoroutine("cam_pos_normal");
    }
    /// <summary>
    /// Snaps the camera and weapon straight to the rest pose and clears every aim, run, shoot and
    /// reload flag without waiting for the move coroutines. Clearing kheshab_anim here means a
    /// reload still in progress moves no ammo.
    /// </summary>
    public void reset_cam_pos()
    {
        cam_handle4.localPosition = weapons_anims[anim_num].cam_pos;
        cam_handle4.localEulerAngles = weapons_anims[anim_num].cam_rot;
        weapons[anim_num].localPosition = weapons_anims[anim_num].weapon_pos_normal;
        weapons[anim_num].localRotation = Quaternion.Euler(weapons_anims[anim_num].weapon_rot_normal);
        shoot_state = false;

        IE_shoot_pos = false;
        IE_normal_pos = false;

        shoot_pos = false;
        run_anim = false;
        shoot_anim = false;
        kheshab_anim = false;

        script_shoot.shoot_view = false;
        script_shoot.normal_view = true;

        script_look.sensitivityX = 4;
        script_look.sensitivityY = 4;
        script_look2.sensitivityX = 4;

        if (!body_graphic.gameObject.active)
        {
            body_graphic.gameObject.SetActiveRecursively(true);
            weapons[anim_num].gameObject.SetActiveRecursively(true);
            script_shoot.muzzles_obj[anim_num].gameObject.SetActiveRecursively(false);
        }


        audio.Stop();
        // While the player is alive, movement goes back to the stay state at walk speed on all
        // axes, with jumping enabled. Otherwise only the depth scale of the shoot cube follower is
        // set.
        if (!script_health.die)
        {
            script_controller.player_state = "stay";
            script_controller.soldier_handle.localPosition = new Vector3(script_controller.soldier_handle.localPosition.x, 0.16f, script_controller.soldier_handle.localPosition.z);
            ch_motor.movement.maxForwardSpeed = script_controller.walk_speed;
            ch_motor.movement.maxSidewaysSpeed = script_controller.walk_speed;
            ch_motor.movement.maxBackwardsSpeed = script_controller.walk_speed;
            if (script_controller.cube_follower)
            {
                script_controller.cube_follower.localScale = new Vector3(1, script_controller.cube_follower.localScale.y, script_controller.cube_follower.localScale.z);
            }
            ch_motor.jumping.enabled = true;
        }
        else if (script_shoot.cube_follower)
        {
            script_shoot.cube_follower.localScale = new Vector3(script_shoot.cube_follower.localScale.x, script_shoot.cube_follower.localScale.y, 1.001f);
        }

        // Lets player_shoot reset its own state, then sets the view straight to 60 instead of
        // easing toward it.
        script_shoot.reset_shoot();
        Camera.mainCamera.fieldOfView = 60;
    }

}
