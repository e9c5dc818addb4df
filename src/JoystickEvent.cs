/*
 * Turns EasyTouch joystick and button events into movement, camera look, shooting, jumping, menu,
 * chat and weapon actions for the locally owned soldier. Start disables the component on soldiers
 * this client does not own, reads aim sensitivity, caches the Server, stores itself on it and
 * starts with controls disabled. Each frame Update picks which touch index drives the camera, and
 * On_JoystickMove reads that touch's delta to move the MouseLook targets. The shoot joysticks set
 * touch_shoot and swap their area texture. enable_joystick and disable_joystick switch the
 * Server's button and joystick arrays together and reset shooting through On_JoystickMoveEnd.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class JoystickEvent : MonoBehaviour {
	public Transform soldier; 
	public Texture2D normal_button;
	public Texture2D hover_button;
	/// <summary>
	/// Seconds left before the jump coroutine sets stopJump again; each jump sets it to
	/// jump_amount.
	/// </summary>
	private float jump_time=0f;
	
	private float rotAverageX = 0F;
	private float rotAverageY = 0F;
	
	/// <summary>
	/// Defaults to 1; Start replaces it with aim_sensivity divided by 100, so a setting of 50 gives
	/// 0.5.
	/// </summary>
	private float sensivityX = 1f;	
	private float sensivityY = 1f;	
	
	private Quaternion originalRotationX;
	private Quaternion originalRotationY;
	
	private bool setoriginalRotationX;
	private bool setoriginalRotationY;
	
	/// <summary>
	/// Index into Input.touches that On_JoystickMove reads for camera deltas; Update sets it to 0
	/// or 1 whenever a touch exists.
	/// </summary>
	private int shootTouchCount=-10;
	/// <summary>
	/// Cached on the first ShootJoystick move so its area texture can be reset later from other
	/// methods.
	/// </summary>
	public MovingJoystick shoot_joystick;
	public MovingJoystick shoot_joystick2;
	public EasyJoystick shooting_joystick;
	public EasyJoystick shooting_joystick2;
	public EasyButton chatButton;
	
	private float jump_amount=0.1f;	
	
	private float Xvol;
	private float Yvol;

	private float currentXRotation;
	private float currentYRotation;  

	public network_management script_network;
	public CharacterMotor ch_motor;
	public CharacterController ch_controller;
	public FPSInputController script_FPS;
	public player_controller script_controller;
	public player_shoot script_shoot;
	public player_anim script_anim;
	public MouseLook mouse_fps;
	public MouseLook mouse_red;
	public player_health script_health;
	public camera_ads script_ads;
	private Server script_server;
	private Menu_Details script_menu_details;

	private List<float> rotArrayX = new List<float>();
	private List<float> rotArrayY = new List<float>();
	public float frameCounter = 20f;
	public float smoothTime = 6f;

	void OnEnable(){
		//Register Events
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
		EasyJoystick.On_JoystickTap += On_JoystickTap;
		EasyJoystick.On_JoystickTouchStart += On_JoystickTouchStart;
		EasyJoystick.On_JoystickTouchUp += On_JoystickTouchUp;
		EasyButton.On_ButtonDown += On_ButtonDown;
		EasyButton.On_ButtonPress += On_ButtonPress;
		EasyButton.On_ButtonUp += On_ButtonUp;
	}
	
	void OnDisable(){
		//Remove Events
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		EasyJoystick.On_JoystickTap -= On_JoystickTap;
		EasyJoystick.On_JoystickTouchStart -= On_JoystickTouchStart;
		EasyJoystick.On_JoystickTouchUp -= On_JoystickTouchUp;
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonPress -= On_ButtonPress;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	void OnDestroy(){
		//Remove Events
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
		EasyJoystick.On_JoystickTap -= On_JoystickTap;
		EasyJoystick.On_JoystickTouchStart -= On_JoystickTouchStart;
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonPress -= On_ButtonPress;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}

	/// <summary>
	/// ShootJoystick is gated by joystick slot 0 and ShootJoystick2 by slot 5, so a touch on a
	/// disabled slot does not start shooting.
	/// </summary>
	void On_JoystickTouchStart( MovingJoystick move ){
		if(move.joystickName == "ShootJoystick" && script_server.easy_joysticks[0].enable){
			script_shoot.touch_shoot = true ;
		}
		if(move.joystickName == "ShootJoystick2" && script_server.easy_joysticks[5].enable){
			script_shoot.touch_shoot = true;
		}
	}
	
	void On_JoystickTap( MovingJoystick move ){
	}
	
	void On_JoystickTouchUp( MovingJoystick move ){
		if(move.joystickName == "RotateJoystick"){

		}
	}

	void On_JoystickMove( MovingJoystick move ){
		if(move.joystickName == "MoveJoystick"){
			// The stick's vertical axis drives forward movement on z, and y stays zero.
			script_FPS.directionVector = new Vector3(move.joystickAxis.x, 0, move.joystickAxis.y);
		}
		
		// Adds the tracked touch's per-frame delta to yaw on mouse_fps and pitch on mouse_red, and
		// keeps pitch inside mouse_red's limits.
		if(move.joystickName == "RotateJoystick" || move.joystickName == "ShootJoystick"){//use rotateJs/ShootJS to create camera screen effect in screen left part!

			if ( !setoriginalRotationX )
			{
				originalRotationX = mouse_fps.transform.localRotation;
				setoriginalRotationX = true ;
			}
			
			if ( !setoriginalRotationY )
			{
				originalRotationY = mouse_red.transform.localRotation;
				setoriginalRotationY = true ;
			}

				rotAverageY = 0f;
				rotAverageX = 0f;

			//new camera control!!!
			if(script_anim.shoot_state == false){
				mouse_fps.nextRotX += Input.GetTouch(shootTouchCount).deltaPosition.x * sensivityX;
				mouse_red.nextRotY += Input.GetTouch(shootTouchCount).deltaPosition.y * sensivityY;
				mouse_red.nextRotY = Mathf.Clamp (mouse_red.nextRotY, mouse_red.minimumY, mouse_red.maximumY);
			}else if (script_shoot.weapon_num == 6||script_shoot.weapon_num == 7||script_shoot.weapon_num == 8){
				mouse_fps.nextRotX += Input.GetTouch(shootTouchCount).deltaPosition.x  * sensivityX/10f;
				mouse_red.nextRotY += Input.GetTouch(shootTouchCount).deltaPosition.y  * sensivityY/10f;
				mouse_red.nextRotY = Mathf.Clamp (mouse_red.nextRotY, mouse_red.minimumY, mouse_red.maximumY);
			}else{
				mouse_fps.nextRotX += Input.GetTouch(shootTouchCount).deltaPosition.x * sensivityX/5f;
				mouse_red.nextRotY += Input.GetTouch(shootTouchCount).deltaPosition.y * sensivityY/5f;
				mouse_red.nextRotY = Mathf.Clamp (mouse_red.nextRotY, mouse_red.minimumY, mouse_red.maximumY);
			}
		}

				// Each move while slot 0 is enabled keeps touch_shoot on and shows the hover
				// texture.
				if(move.joystickName == "ShootJoystick"){
				
				if(shoot_joystick == null){
					shoot_joystick = move;
				}
				
				if(script_server.easy_joysticks[0].enable){
					script_shoot.touch_shoot = true;
					shoot_joystick.joystick.areaTexture = hover_button;
				}	

				}
				
				if(move.joystickName == "ShootJoystick2"){
					
					if(shoot_joystick2 == null){
						shoot_joystick2 = move;
					}
					
					if(script_server.easy_joysticks[5].enable){
						script_shoot.touch_shoot = true;
						shoot_joystick2.joystick.areaTexture = hover_button;
					}	
					
				}
		
	}
	
	/// <summary>
	/// Also called by enable_joystick and disable_joystick to stop shooting and restore the normal
	/// textures.
	/// </summary>
	void On_JoystickMoveEnd( MovingJoystick move ){
		if(move.joystickName == "RotateJoystick"){

		}
		
		if(move.joystickName == "MoveJoystick"){
			script_FPS.directionVector = new Vector3(0, 0, 0);
		}
		
		if(move.joystickName == "ShootJoystick"){
			script_shoot.touch_shoot = false;
			if(shoot_joystick != null){
				shoot_joystick.joystick.areaTexture = normal_button;
			}
		}
		
		if(move.joystickName == "ShootJoystick2"){
			script_shoot.touch_shoot = false;
			if(shoot_joystick2 != null){
				shoot_joystick2.joystick.areaTexture = normal_button;
			}
		}
		
	}
	
	/// <summary>
	/// Each name check is independent, so exactly one branch runs for a given button name.
	/// </summary>
	void On_ButtonDown( string buttonName ){

		if(buttonName == "reload"){
			script_anim.reload = true;
			script_anim.shoot_state = false;
		}

		// Toggles crouch, except during the count_down phase.
		if(buttonName == "sit" && script_server.server_mode != Server.server_modes.count_down){
			script_controller.sit_down = !script_controller.sit_down;
		}
		
		// A jump needs a grounded controller, stopJump true (so the previous jump coroutine has
		// finished), a nonzero PW_S and a mode other than count_down; other clients are told
		// through the jump RPC.
		if(buttonName == "jump" && ch_controller.isGrounded && ch_motor.stopJump && script_health.PW_S != 0 && script_server.server_mode != Server.server_modes.count_down){
			script_network.networkView.RPC("jump",RPCMode.Others);
			// Jumping from a crouch switches the state to stay and runs the controller's stand
			// coroutine.
			if(script_controller.player_state == "sit"){
				script_controller.player_state = "stay";
				script_controller.StartCoroutine(script_controller.dellay_stand());
			}

			// Clearing stopJump blocks further jumps until jump() has counted jump_time down,
			// about 0.1 seconds.
			ch_motor.stopJump = false;
			ch_motor.inputJump = true;
			jump_time = jump_amount;
			StartCoroutine(jump());
			// The jump sound is audio clip 2 and plays only outside the count_down, finish and end
			// modes.
			script_anim.audio.clip = script_anim.audio_clips[2];
			script_anim.audio.loop = false;
			if(script_server.server_mode != Server.server_modes.count_down && script_server.server_mode != Server.server_modes.finish && script_server.server_mode != Server.server_modes.end){					
				script_anim.audio.Play();
			}
		}
		
		// Toggles shoot_state for every weapon except 12 and 13.
		if(buttonName == "neshane" && script_shoot.weapon_num != 12 && script_shoot.weapon_num != 13){//grenade
			script_anim.shoot_state = !script_anim.shoot_state;
		}
		
		// Movement and shooting stop first. The menu toggles only while no result is shown;
		// opening it disables controls and the next and menu buttons, and closing it enables
		// controls again only outside advertisment mode with a nonzero Group_player.
		if(buttonName == "menu"){
			script_FPS.directionVector = new Vector3(0, 0, 0);
			script_shoot.touch_shoot = false;
			if(script_server.show_result == false){
				if(!script_server.show_menu){
					script_server.show_menu = true;
					disable_joystick();
					script_server.next_btn.enable = false;	//for this product next not need
					script_server.menu_btn.enable = false;
				}else if(script_server.show_menu){
					script_server.show_menu = false;
					if(script_server.server_mode != Server.server_modes.advertisment && script_server.Group_player != 0){
						enable_joystick();
					}
				}
			}
		}
		

		// Opens the on-screen keyboard on chatField, and starts the chat field coroutine only if
		// neither show_chat_field nor stop_chat_field is set.
		if(buttonName == "chat" && script_server.Group_player != 0){
			if(chatButton == null){	
				chatButton = GameObject.Find("chat").GetComponent<EasyButton>();
			}
			script_server.keyboard = TouchScreenKeyboard.Open (script_server.chatField, TouchScreenKeyboardType.Default);
			if(!script_server.show_chat_field && !script_server.stop_chat_field){
				script_server.activeChatFieldCoroutine();
			}
		}

		// Shopping is only possible in the count_down or watting modes, and it disables the
		// controls while open.
		if(buttonName == "selectWeapon"){
			script_FPS.directionVector = new Vector3(0, 0, 0);
			script_shoot.touch_shoot = false;
			if(script_server.server_mode == Server.server_modes.count_down || script_server.server_mode == Server.server_modes.watting){
				script_shoot.shopping = true;
				script_server.menu_btn.enable = false;
				disable_joystick();
				if(script_shoot.weapon_num !=12 && script_shoot.weapon_num != 13){
					script_anim.shoot_state = false;
				}
			}
		}
			
		if(buttonName == "changeWeapon"){
			script_anim.shoot_state = false;
			script_FPS.directionVector = new Vector3(0, 0, 0);
			script_shoot.touch_shoot = false;
			script_shoot.nextWeapon();
		}
		
		// Sets the ad flags to move forward to the next advertisement.
		if(buttonName == "next"){//for next advertisment
			script_ads.back_ads = false;
			script_ads.next_ads = true;
			script_ads.stop_ads = true;
		}

	}
	
	void On_ButtonPress( string buttonName ){
	}
	
	void On_ButtonUp( string buttonName ){
	}
	
	/// <summary>
	/// Setting enabled to false runs OnDisable, which removes the event handlers on soldiers this
	/// client does not own.
	/// </summary>
	void Start(){
		if(!soldier.networkView.isMine){
			enabled = false ;
		}else if(soldier.networkView.isMine){
			script_menu_details = GameObject.Find("menu_details").GetComponent<Menu_Details>();		
			sensivityX = (float)Convert.ToDouble(script_menu_details.aim_sensivity)/100f;
			sensivityY = (float)Convert.ToDouble(script_menu_details.aim_sensivity)/100f;
			script_server = GameObject.Find("server").GetComponent<Server>();
			// Stores this component on the Server, then disables all controls until
			// enable_joystick runs.
			script_server.script_joystick = GetComponent<JoystickEvent>();		
			disable_joystick();
			mouse_fps.rotationX = 0f;
			mouse_red.rotationY = 0f;

		}
		
	}

	/// <summary>
	/// Later touches overwrite earlier ones. With touches [left, right], i=0 sets 0 and i=1 sets 1,
	/// because the touch before it is on the left; a single right-half touch sets 0.
	/// </summary>
	void Update () {
		//start shoot with left touch and FPS rotate with right touch!
		for (int i = 0; i < Input.touches.Length; i++) {
			if(Input.touches[i].position.x < Screen.width / 2){//left side
				shootTouchCount = 0;
			}else if(Input.touches[i].position.x > Screen.width / 2){//right side
				if(Input.touches.Length > 1 && i>0){//for other devices that index == "right touch" in touches[0] 
					if(Input.touches[i-1].position.x < Screen.width / 2){
						shootTouchCount = 1;
					}
				}else{
					shootTouchCount = 0;
				}
			}
		} 

		// Deactivates the shop button once the mode is not count_down and there are at least two
		// players.
		if(script_server.server_mode != Server.server_modes.count_down && script_server.count_player >= 2 && script_server.shop_btn.isActivated){
			script_server.shop_btn.isActivated = false;
		}

	}

	/// <summary>
	/// Counts jump_time down once per frame, then sets stopJump so the next jump can start.
	/// </summary>
	IEnumerator jump()
	{
		while( jump_time > 0.0f )
		{
			jump_time -= Time.deltaTime;
			yield return null;
		}
		ch_motor.stopJump = true;
		StopCoroutine("jump");
	}
	
	/// <summary>
	/// Enables every button and joystick and activates buttons 0 and 5, the shoot slots;
	/// easy_buttons must therefore have at least as many entries as easy_joysticks.
	/// </summary>
	public void enable_joystick(){
		for(int i=0;i<script_server.easy_buttons.Length;i++){
				script_server.easy_buttons[i].enable = true;
		}
		for(int i=0;i<script_server.easy_joysticks.Length;i++){
			script_server.easy_joysticks[i].enable = true;
			if(i == 0 || i == 5){
				script_server.easy_buttons[i].isActivated = true;
			}
		}
		
		// Replays move-end on the cached shoot joysticks so touch_shoot is false and the textures
		// are normal.
		if(shoot_joystick != null){
			On_JoystickMoveEnd( shoot_joystick );
		}
		
		if(shoot_joystick2 != null){
			On_JoystickMoveEnd( shoot_joystick2 );
		}

	}	
	
	/// <summary>
	/// The button loop stops before the last easy_buttons entry, so that button stays enabled.
	/// </summary>
	public void disable_joystick(){
		for(int i=0 ; i < script_server.easy_buttons.Length-1; i++){
			script_server.easy_buttons[i].enable = false;
		}
		for(int i=0;i<script_server.easy_joysticks.Length;i++){
			script_server.easy_joysticks[i].enable = false;
			if(i == 0 || i == 5){
				script_server.easy_buttons[i].isActivated = false;
			}
		}
		// Clears shooting and restores both shoot textures before the move-end calls below reset
		// them too.
		script_shoot.touch_shoot = false;
		if(shoot_joystick2 != null){
			shoot_joystick2.joystick.areaTexture = normal_button;
		}
		
		if(shoot_joystick != null){
			shoot_joystick.joystick.areaTexture = normal_button;
		}
		
		if(shoot_joystick != null){
			On_JoystickMoveEnd( shoot_joystick );
		}
		
		if(shoot_joystick2 != null){
			On_JoystickMoveEnd( shoot_joystick2 );
		}
	}
	
	/// <summary>
	/// Finds the chat button by name the first time it is needed, then activates it.
	/// </summary>
	public void enableChatButton(){
		if(chatButton == null){	
			chatButton = GameObject.Find("chat").GetComponent<EasyButton>();
		}
		chatButton.isActivated = true;
	}
	
	/// <summary>
	/// Enables and activates the shop button; enableChangeWeapon only deactivates it.
	/// </summary>
	public void enableSelectWeapon(){
		script_server.shop_btn.enable = true;
		script_server.shop_btn.isActivated = true;
	}

	public void enableChangeWeapon(){
		script_server.shop_btn.isActivated = false;
	}

}
