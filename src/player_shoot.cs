/*
 * Runs the local player's weapon handling. Each frame, Update reads fire input: the touch_shoot
 * flag on Android, the left mouse button elsewhere. It raycasts from the camera through a
 * randomized viewport point, plays surface particles and sends damage RPCs. It also starts
 * coroutines that count down the fire delay, widen or narrow the spread, and swap single and
 * looping shot sounds. Fields such as min, max, neshane_degree, shoot_start and next_shoot carry
 * state between Update, those coroutines and OnGUI. OnGUI draws the crosshair or scope overlay and
 * the HUD; during count_down it also draws the shop, which rewrites active_weapons and calls
 * change_weapon.
 */
using UnityEngine;
using System.Collections;
using System;
using CodeStage.AntiCheat.ObscuredTypes;



public class player_shoot : MonoBehaviour {
	/// <summary>
	/// Per-weapon settings, indexed in step with weapons_obj and muzzles_obj, so weapon[i]
	/// describes weapons_obj[i] and muzzles_obj[i].
	/// </summary>
	[Serializable]
	public class weapons_class {
		/// <summary>
		/// Nothing in this class reads snipe; knife and grenade select the special branches of the
		/// semi-automatic fire path.
		/// </summary>
		public bool snipe=false;
		public bool knife=false;
		public bool grenade=false;

		public AudioClip singleshot_sound;
		public AudioClip automaticshot_sound;
		public AudioClip reload;

		public Texture2D texture_neshane;

		/// <summary>
		/// Automatic weapons keep firing while the input is held and switch to a looping sound;
		/// non-automatic ones widen the spread per shot and play the single-shot clip each time.
		/// </summary>
		public bool automatic=true;
		/// <summary>
		/// min1/max1 bound the random viewport point at rest and min2/max2 while firing; 0.48 to
		/// 0.52 keeps each shot within 2% of screen centre on each axis.
		/// </summary>
		public float min1=0.48f;
		public float min2=0.48f;

		public float max1=0.52f;
		public float max2=0.52f;
		/// <summary>
		/// Seconds dellay_shoot counts down before the next shot is allowed, and seconds the muzzle
		/// object stays visible.
		/// </summary>
		public float shoot_dellay_amount=0.1f;
		public float mozzle_dellay_amount=0.1f;

		public string cam_handle_anim_low="";
		public string cam_handle_anim="";
		public string cam_handle_stay_anim="";
		/// <summary>
		/// Playback speed given to the cam_handle_shoot animation used while firing.
		/// </summary>
		public float handle_shoot_speed=5;

		/// <summary>
		/// Added to MouseLook.rotationY per shot in the desktop fire path.
		/// </summary>
		public float lagad=0.1f;
		/// <summary>
		/// Lower and upper bounds for neshane_degree, which scales how far the crosshair pieces sit
		/// from centre.
		/// </summary>
		public float min_neshane=2.0f;
		public float max_neshane=2.5f;
		/// <summary>
		/// Base body damage; the hit code scales it by body part, while head hits send head_damage
		/// instead.
		/// </summary>
		public int damage=1;
		public int head_damage=1;
		/// <summary>
		/// Start offset into singleshot_sound when a looping automatic sound is cut off on release.
		/// </summary>
		public float end_sound_time=0.1f;
		public int kheshab_num=3;
		public int kheshab=100;
		/// <summary>
		/// The plain ints are decremented alongside the ObscuredInt copies, but firing checks, the
		/// HUD and the empty-ammo sound read only the _S copies.
		/// </summary>
		public int bullet_num=100;
		public int total_bullet=300;
		public ObscuredInt kheshab_num_S=3;
		public ObscuredInt kheshab_S=100;
		public ObscuredInt bullet_num_S=100;
		public ObscuredInt total_bullet_S=300;

	}
	/// <summary>
	/// Scene references wired in the inspector; soldier carries MouseLook and player_anim, and
	/// red_soldier's AudioSource plays every shot sound.
	/// </summary>
	public Transform soldier_parent;
	public Transform cam_handle_shoot;
	public Transform soldier;
	public Transform shoot_pos;
	public Transform red_soldier;
	/// <summary>
	/// OnGUI shows the scope overlay while shoot_view is set and the four-piece crosshair while
	/// normal_view is set; shoot_view is checked first.
	/// </summary>
	public bool shoot_view=false;
	public bool normal_view=true;
	/// <summary>
	/// Update fires only while allow_shoot is true; allow_reshoot sets it back.
	/// </summary>
	public bool allow_shoot=true;
	/// <summary>
	/// Cleared when a shot fires and set again by dellay_shoot or reset_shoot; together with
	/// shoot_dellay &lt;= 0 it gates the next shot.
	/// </summary>
	public bool next_shoot=true;



	/// <summary>
	/// Optional transform whose z scale is set to 1.002 while firing and to 1.001 on release.
	/// </summary>
	public Transform cube_follower;
	public LayerMask mask_layer_shoot;

	/// <summary>
	/// Current viewport range for shot randomization, moved between the weapon's min1/max1 and
	/// min2/max2 by change_range and default_range.
	/// </summary>
	float min;
	float max;
	float shoot_dellay;
	/// <summary>
	/// shoot_start marks that the fire input is held and firing has begun; shoot_while keeps
	/// play_sound's loop running until the looping sound starts or the input is released.
	/// </summary>
	bool shoot_start=false;
	bool shoot_while=false;
	public float shoot_dellay_amount=0.1f;
	float mozzle_dellay;
	float mozzle_dellay_amount=0.1f;
	/// <summary>
	/// Counter raised by play_sound each frame; when it reaches 0.008 the looping automatic sound
	/// starts.
	/// </summary>
	float shoot_holding;
	/// <summary>
	/// Set once the looping automatic clip plays, so release knows to play the tail of the
	/// single-shot clip instead of restarting it.
	/// </summary>
	bool automatic_sound=false;
	bool single_sound=false;
	/// <summary>
	/// Replaced with a new random viewport point for each bullet fired.
	/// </summary>
	Vector3 screenCenter = new Vector3(0.5f,0.5f,0);

	/// <summary>
	/// Set on Android when the centre of the screen points at a body-part collider; OnGUI then
	/// tints the crosshair red.
	/// </summary>
	bool red_neshane=false;
	public Transform[] weapons_obj;
	public GameObject[] muzzles_obj;

	//weapons
	public weapons_class[] weapon;

	/// <summary>
	/// Four weapon slots of one column each; each value is an index into weapon, weapons_obj and
	/// muzzles_obj. Keys 1 to 4 pick rows 0 to 3, and the shop rewrites rows 0 and 1.
	/// </summary>
	public int[,] active_weapons = new int[,]{{0},{3},{12},{13}};
	/// <summary>
	/// Slot cursor used only by nextWeapon, cycling 0 to 3.
	/// </summary>
	public int activeWeaponNum=0;

	/// <summary>
	/// weapon_num is the index used everywhere for the equipped weapon; con_weapon is what
	/// change_weapon last equipped and last_weapon the one before it.
	/// </summary>
	public int weapon_num=0;
	public int con_weapon=0;
	public int last_weapon=0;

	//shop items
	[Serializable]
	public class shop_items
	{
		public Texture2D pic;
		public Texture2D pic_hover;
		public Texture2D pic_active;
		public int price;
		public int num;
		public bool active=false;
		public bool selled=false;
	}
	/// <summary>
	/// Shop entries in four rows of three: entries 0 to 2 fill slot 1, while entries 3 to 11 all
	/// fill slot 0 and deactivate each other. selled marks an owned item and active marks the one
	/// equipped in its slot.
	/// </summary>
	public shop_items[] weapon_shop;

	/// <summary>
	/// Set by the B key during count_down; while true, OnGUI draws the shop and the joystick is
	/// disabled.
	/// </summary>
	public bool shopping=false;
	public Camera cam;

	CharacterMotor ch_motor;
	FPSInputController script_fps;
	MouseLook script_mouse;
	player_anim script_anim;

	network_management script_network;
	weapons_network script_weapons_network;
	player_health script_health;
	Menu_Details script_menu;
	Server script_server;


	//GUI
	ToFarsi farsi;
	/// <summary>
	/// skin is read only to restore the label's top padding and margin after the shop is drawn.
	/// </summary>
	public GUISkin skin;
	public Font font;
	public int font_size=22;
	public Texture2D down_messagegui;
	public Texture2D pixel;
	public Texture2D h_neshane;
	public Texture2D v_neshane;

	public Texture2D line_gui;

	/// <summary>
	/// Colors used in Start to fill the 1x1 background textures that the HUD, shop and bar overlays
	/// stretch over their rects.
	/// </summary>
	public Color32 balck_color=new Color32(0,0,0,200);
	public Color32 white_color=new Color32(255,255,255,200);
	public Color32 white_color_normal=new Color32(255,255,255,255);
	public Color32 white_color_hover=new Color32(255,255,255,200);
	public Color32 dark_color=new Color32(0,0,0,200);

	Texture2D guis_bg_black;
	Texture2D guis_bg_white;
	Texture2D guis_bg_white_normal;
	Texture2D guis_bg_whiteHover;
	Texture2D line_bg_black;

	public Texture2D health_gui;
	public Texture2D bullet_gui;
	public Texture2D heartbeat_gui;
	public Texture2D money_gui;
	public Texture2D grenade_gui;
	public Texture2D star_gui;


	/// <summary>
	/// Multiplier on the crosshair pieces' distance from centre: at 2 the top piece sits 34 virtual
	/// pixels above centre, at 2.5 it sits 42.5.
	/// </summary>
	public float neshane_degree=1;
	/// <summary>
	/// Virtual GUI resolution; OnGUI scales this 1024x768 layout to the real screen.
	/// </summary>
	int X=1024;
	int Y=768;
	/// <summary>
	/// Converted in place by ToFarsi in Start before OnGUI shows them as shop labels and button
	/// text.
	/// </summary>
	string[] persian_words=new string[]{"فعال","غیر فعال","بازگشت","خرید صلاح"};

	public Texture2D button_normal;
	public Texture2D button_hover;

	/// <summary>
	/// Opacity of the full-screen scope texture, stepped by fade_neshane and fade_out_neshane in
	/// 0.15 increments.
	/// </summary>
	[HideInInspector]
		public float alpha_neshane=0;





	//shoot
	public int bullet_max=10;
	public int bullet_decal_max=50;
	private int bullet_num=0;
	private int bullet_decal_num=0;


	/// <summary>
	/// Pools and prefabs for bullets and decals; the code shown never fills or reads these lists.
	/// </summary>
	public Transform bullet_parents;
	public Transform bullet_perefab;
	public Transform bullet_decal_perefab;

	public System.Collections.Generic.List<Transform> bullet = new System.Collections.Generic.List<Transform>();
	public System.Collections.Generic.List<Transform> bullet_decal = new System.Collections.Generic.List<Transform>();
	
	/// <summary>
	/// Impact prefabs, one per surface tag; Start instantiates one of each, and each shot moves and
	/// replays the one for the hit tag rather than spawning new objects.
	/// </summary>
	public ParticleSystem concrete_perefab;
	public ParticleSystem wood_perefab;
	public ParticleSystem metal_perefab;
	public ParticleSystem sand_perefab;
	public ParticleSystem dirt_perefab;
	public ParticleSystem blood_perefab;
	ParticleEmitter blood_splatter;
	
	ParticleSystem concrete;
	ParticleSystem wood;
	ParticleSystem metal;
	ParticleSystem sand;
	ParticleSystem dirt;
	[HideInInspector]
		public ParticleSystem blood;

	//get star, money,
	public ObscuredInt money_S=0;
	public int round_star=0;
	public int total_star=0;
	/// <summary>
	/// money and money_S change together; the shop price checks and the HUD read money_S.
	/// </summary>
	public int money=0;

	//sounds
	public AudioClip shoot_end;
	/// <summary>
	/// Stops the empty-ammo sound from replaying every frame on Android; it is cleared when the
	/// fire input is released.
	/// </summary>
	bool play_shootEnd;


	[HideInInspector]
	public bool touch_shoot;

	// Awake, not Start: relife calls change_weapon before the first Start when the player first spawns.
	void Awake () {
		// player_anim must be cached before Start because change_weapon uses script_anim.
		script_anim=soldier.GetComponent<player_anim>();
	}

	// Use this for initialization
	void Start () {
		// The scene must contain objects named bullet_parents, menu_details and server, or these
		// lookups throw.
		bullet_parents=GameObject.Find("bullet_parents").transform;

		// The light automatic camera animation loops while the fire input is held, while the snipe
		// one plays once per shot.
		cam_handle_shoot.animation["shoot_light_camera"].wrapMode=WrapMode.Loop;
		cam_handle_shoot.animation["shoot_snipe_camera"].wrapMode=WrapMode.Default;
		
		ch_motor=GetComponent<CharacterMotor>();
		script_fps=GetComponent<FPSInputController>();
		script_mouse=soldier.GetComponent<MouseLook>();
		
		script_network=soldier_parent.gameObject.GetComponent<network_management>();
		script_weapons_network=soldier_parent.gameObject.GetComponent<weapons_network>();
		
		script_health=GetComponent<player_health>();
		
		script_menu=GameObject.Find("menu_details").GetComponent<Menu_Details>();
		script_server=GameObject.Find("server").GetComponent<Server>();

		//farsi
		farsi=GetComponent<ToFarsi>();
		// Each Persian label is replaced in place by ToFarsi's converted form, so OnGUI draws the
		// converted text.
		for (int i=0; i<persian_words.Length; i++) {
			persian_words[i]=farsi.tabdilfarsi(true,persian_words[i]);
		}

		// total_star is seeded once from the menu's saved score.
		total_star=script_menu.score;
		//////////////////////////////////

		weapon_num=active_weapons[0,0];
		con_weapon=weapon_num;
		last_weapon=weapon_num;
		change_weapon();

		// change_weapon hides only the selected weapon's muzzle, so every muzzle is hidden here as
		// well.
		for (int i=0; i<muzzles_obj.Length; i++) {
			muzzles_obj[i].SetActiveRecursively(false);
		}

		cam_handle_shoot.animation.CrossFade("first_pose_camera",0.1f);



		//GUI
		guis_bg_black = new Texture2D(1, 1, TextureFormat.ARGB32, true);
		guis_bg_white = new Texture2D(1, 1, TextureFormat.ARGB32, true);
		guis_bg_white_normal = new Texture2D(1, 1, TextureFormat.ARGB32, true);
		guis_bg_whiteHover = new Texture2D(1, 1, TextureFormat.ARGB32, true);
		line_bg_black = new Texture2D(1, 1, TextureFormat.ARGB32, true);

		guis_bg_black.SetPixel(0,0,balck_color);
		guis_bg_black.Apply();

		guis_bg_white.SetPixel(0,0,white_color);
		guis_bg_white.Apply();

		guis_bg_white_normal.SetPixel(0,0,white_color_normal);
		guis_bg_white_normal.Apply();

		guis_bg_whiteHover.SetPixel(0,0,white_color_hover);
		guis_bg_whiteHover.Apply();

		line_bg_black.SetPixel(0,0,dark_color);
		line_bg_black.Apply();
		//////////////////////////////////////



		//create pools
		concrete=(ParticleSystem)Instantiate(concrete_perefab,transform.position,Quaternion.identity);
		concrete.transform.localEulerAngles=new Vector3(-90,0,0);
		concrete.Stop();
		concrete.Clear();

		wood=(ParticleSystem)Instantiate(wood_perefab,transform.position,Quaternion.identity);
		wood.transform.localEulerAngles=new Vector3(-90,0,0);
		wood.Stop();
		wood.Clear();

		metal=(ParticleSystem)Instantiate(metal_perefab,transform.position,Quaternion.identity);
		metal.transform.localEulerAngles=new Vector3(-90,0,0);
		metal.Stop();
		metal.Clear();

		sand=(ParticleSystem)Instantiate(sand_perefab,transform.position,Quaternion.identity);
		sand.transform.localEulerAngles=new Vector3(-90,0,0);
		sand.Stop();
		sand.Clear();

		dirt=(ParticleSystem)Instantiate(dirt_perefab,transform.position,Quaternion.identity);
		dirt.transform.localEulerAngles=new Vector3(-90,0,0);
		dirt.Stop();
		dirt.Clear();
		
		blood=(ParticleSystem)Instantiate(blood_perefab,transform.position,Quaternion.identity);
		blood.transform.localEulerAngles=new Vector3(-90,0,0);
		blood.Clear();
		blood.Stop();
		///////////////////////////

		ObscuredInt.SetNewCryptoKey(888);

	}
	
	// Update is called once per frame
	void Update () {

		// On Android, firing follows the touch_shoot flag and the centre ray sets the red
		// crosshair; other platforms use the left mouse button below.
		if(Application.platform==RuntimePlatform.Android){
			Vector3 cam_pos=new Vector3(0.5f,0.5f,0);
			Ray aim_ray=cam.camera.ViewportPointToRay(cam_pos);
			RaycastHit aim_hit;
			if(Physics.Raycast(aim_ray, out aim_hit,Mathf.Infinity ,mask_layer_shoot))
			{
				// Any of the seven body-part tags turns the crosshair red; a miss or any other tag
				// clears it.
				if(aim_hit.collider.tag=="blood_head" || aim_hit.collider.tag=="blood_chest" || aim_hit.collider.tag=="blood_belly" || aim_hit.collider.tag=="blood_shoulder" || aim_hit.collider.tag=="blood_leg" || aim_hit.collider.tag=="blood_forearm" || aim_hit.collider.tag=="blood_shin"){
					red_neshane=true;
				}else{
					red_neshane=false;
				}
			}else{
				red_neshane=false;
			}
			// The shooting branch needs the touch input, allow_shoot, and no kheshab animation in
			// progress on player_anim.
			if(touch_shoot && allow_shoot && !script_anim.kheshab_anim){	
				// Knives fire without ammo; other weapons need bullet_num_S above zero, otherwise
				// control falls to the stop handling in the else-if.
				if(weapon[weapon_num].bullet_num_S>0 || weapon[weapon_num].knife){	
					// Runs only on the first frame of a press: it resets spread to min1/max1 and
					// shoot_holding, and for automatic weapons starts spread growth, the sound
					// timer and the looping camera animation.
					if(!shoot_start){				
						shoot_start=true;
						shoot_while=true;
						
						if(cube_follower){
							cube_follower.localScale=new Vector3(cube_follower.localScale.x,cube_follower.localScale.y,(1.002f));
						}
						min=weapon[weapon_num].min1;
						max=weapon[weapon_num].max1;
						shoot_holding=0;
						if(weapon[weapon_num].automatic){
							StartCoroutine(change_range(weapon[weapon_num].min2,weapon[weapon_num].max2));
							StartCoroutine("play_sound");
							
							// player_anim's shoot_state selects the low variant of the firing
							// camera animation.
							if(!script_anim.shoot_state){
								cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim].wrapMode=WrapMode.Loop;
								cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim].speed=weapon[weapon_num].handle_shoot_speed;
								cam_handle_shoot.animation.CrossFade(weapon[weapon_num].cam_handle_anim,0.1f);
							}else{
								cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim_low].wrapMode=WrapMode.Loop;
								cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim_low].speed=weapon[weapon_num].handle_shoot_speed;
								cam_handle_shoot.animation.CrossFade(weapon[weapon_num].cam_handle_anim_low,0.1f);
							}
						}
					}
					
					//while
					if(next_shoot && shoot_dellay<=0){
						next_shoot=false;

						
						// Only bullet weapons use ammo, show the muzzle and raycast; knife and
						// grenade are handled in the non-automatic block below.
						if(!weapon[weapon_num].knife && !weapon[weapon_num].grenade){
							weapon[weapon_num].bullet_num--;
							weapon[weapon_num].bullet_num_S--;
							muzzles_obj[weapon_num].SetActiveRecursively(true);
							
							// Both axes are drawn from the same min to max range; with 0.45 to
							// 0.55 the point can land anywhere within 5% of centre on each axis.
							screenCenter = new Vector3(UnityEngine.Random.Range(min,max), UnityEngine.Random.Range(min,max), 0); 
							Ray cam_ray=cam.camera.ViewportPointToRay(screenCenter);
							RaycastHit hit;
							if(Physics.Raycast(cam_ray, out hit,Mathf.Infinity ,mask_layer_shoot))
							{
								// Each surface tag moves that surface's pooled particle system to
								// the hit point and replays it; any tag not listed falls back to
								// concrete.
								if(hit.collider.tag=="concrete"){
									concrete.transform.position=hit.point;
									concrete.Play();
								}else if(hit.collider.tag=="wood"){
									wood.transform.position=hit.point;
									wood.Play();
								}else if(hit.collider.tag=="metal"){
									metal.transform.position=hit.point;
									metal.Play();
								}else if(hit.collider.tag=="dirt"){
									dirt.transform.position=hit.point;
									dirt.Play();
								}else if(hit.collider.tag=="sand"){
									sand.transform.position=hit.point;
									sand.Play();
								}else if(hit.collider.tag=="blood_chest"){
									blood.transform.position=hit.point;
									blood.Play();
									
									// The hit collider must carry parent_viewID, whose viewID
									// identifies the target player's NetworkView for the RPC.
									NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
									Vector3 pos=transform.position;
									// Sent with RPCMode.All, so this client runs shoot_to_player
									// too; the arguments are shooter position, hit point, target
									// id, damage, and 0 for a body hit.
									script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,weapon[weapon_num].damage,0);
								}else if(hit.collider.tag=="blood_belly"){
									blood.transform.position=hit.point;
									blood.Play();
									
									NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
									Vector3 pos=transform.position;
									// Convert.ToInt32 rounds the scaled float: damage 10 gives 9
									// here and 8 for shoulder or leg.
									int dmg=Convert.ToInt32(weapon[weapon_num].damage*0.9f);
									script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,dmg,0);
								}else if(hit.collider.tag=="blood_shoulder" || hit.collider.tag=="blood_leg"){
									blood.transform.position=hit.point;
									blood.Play();
									
									NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
									Vector3 pos=transform.position;
									
									int dmg=Convert.ToInt32(weapon[weapon_num].damage*0.8f);
									script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,dmg,0);
								}else if(hit.collider.tag=="blood_forearm" || hit.collider.tag=="blood_shin"){
									blood.transform.position=hit.point;
									blood.Play();
									
									NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
									Vector3 pos=transform.position;
									
									// Integer division happens before the conversion, so damage 7
									// gives 3.
									int dmg=Convert.ToInt32(weapon[weapon_num].damage/2);
									script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,dmg,0);
								}else if(hit.collider.tag=="blood_head"){
									blood.transform.position=hit.point;
									blood.Play();
									
									NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
									
									// The 200 money bonus is given only if the target's
									// player_health is not already dead at the time of the
									// headshot.
									if(!hit.collider.GetComponent<parent_viewID>().script_health.die){
										money+=200;
										money_S+=200;
									}
									
									Vector3 pos=transform.position;
									// Head hits send head_damage unscaled with the last argument
									// set to 1.
									script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,weapon[weapon_num].head_damage,1);
								}else{
									concrete.transform.position=hit.point;
									concrete.Play();
								}
							}
						}
						
						
						// Semi-automatic weapons widen the spread and restart the single-shot clip
						// on each shot, since they have no loop running.
						if(!weapon[weapon_num].automatic){
							StartCoroutine(change_range(weapon[weapon_num].min2,weapon[weapon_num].max2));
							
							if(!weapon[weapon_num].knife && !weapon[weapon_num].grenade){
								script_anim.snipe_shoot();
								cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim].speed=weapon[weapon_num].handle_shoot_speed;
								cam_handle_shoot.animation.CrossFade(weapon[weapon_num].cam_handle_anim,0.1f);
							}else if(weapon[weapon_num].knife){
								script_anim.knife_shoot();
							}else if(weapon[weapon_num].grenade){
								// A grenade spends ammo here because the bullet block above
								// skipped it; drop is called on the local grenade object, and the
								// RPC tells the other clients.
								weapon[weapon_num].bullet_num--;
								weapon[weapon_num].bullet_num_S--;
								script_anim.knife_shoot();
								script_weapons_network.networkView.RPC("grenade",RPCMode.Others);
								weapons_obj[weapon_num].GetComponent<grenade>().script_shoot=GetComponent<player_shoot>();
								weapons_obj[weapon_num].GetComponent<grenade>().drop();
							}

							red_soldier.audio.loop=false;
							red_soldier.audio.time=0;
							red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
							red_soldier.audio.Play();
						}
						
						// Arms the countdown; dellay_shoot lowers both values by Time.deltaTime
						// each frame. At 0.1 s and 60 fps, the next shot comes after about six or
						// seven frames.
						shoot_dellay=weapon[weapon_num].shoot_dellay_amount;
						mozzle_dellay=weapon[weapon_num].mozzle_dellay_amount;
						StartCoroutine("dellay_shoot");
					}
				}else if(shoot_start){
					// If the loop was playing, the single-shot clip is played from end_sound_time
					// as a closing sound; an automatic weapon released before the loop started
					// plays it from the start.
					if(automatic_sound){
						automatic_sound=false;
						shoot_while=false;
						
						red_soldier.audio.loop=false;
						red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
						red_soldier.audio.time=weapon[weapon_num].end_sound_time;
						red_soldier.audio.Play();
					}else if(weapon[weapon_num].automatic){
						shoot_while=false;
						
						red_soldier.audio.loop=false;
						red_soldier.audio.time=0;
						red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
						red_soldier.audio.Play();
					}
					
					shoot_start=false;	
					
					if(cube_follower){
						cube_follower.localScale=new Vector3(cube_follower.localScale.x,cube_follower.localScale.y,(1.001f));
					}
					if(weapon[weapon_num].automatic){
						cam_handle_shoot.animation.CrossFade("first_pose_camera",0.1f);
					}
					
					StartCoroutine(default_range(weapon[weapon_num].min1,weapon[weapon_num].max1));
				}

				// Plays shoot_end once when both magazine and reserve are empty; weapon indices 12
				// and 13 are excluded.
				if(weapon[weapon_num].bullet_num_S<=0 && weapon[weapon_num].total_bullet_S<=0 && weapon_num!=12 && weapon_num!=13 && !play_shootEnd){

					play_shootEnd=true;
					red_soldier.audio.loop=false;
					red_soldier.audio.clip=shoot_end;
					red_soldier.audio.Play();
				}

			}else if(!touch_shoot || shoot_start || neshane_degree!=weapon[weapon_num].min_neshane || 
			        ((script_anim.kheshab_anim || script_anim.run_anim) && shoot_start)){		
				
				// Runs on release, while firing is still flagged, or while the crosshair spread is
				// away from min_neshane, so the spread keeps being pulled back after firing stops.
				play_shootEnd=false;
				if(shoot_start){
					if(automatic_sound){
						automatic_sound=false;
						shoot_while=false;
						
						red_soldier.audio.loop=false;
						red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
						red_soldier.audio.time=weapon[weapon_num].end_sound_time;
						red_soldier.audio.Play();
					}else if(weapon[weapon_num].automatic){
						shoot_while=false;
						
						red_soldier.audio.loop=false;
						red_soldier.audio.time=0;
						red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
						red_soldier.audio.Play();
					}
					
					shoot_start=false;
					
					if(cube_follower){
						cube_follower.localScale=new Vector3(cube_follower.localScale.x,cube_follower.localScale.y,(1.001f));
					}
				}
				
				if(weapon[weapon_num].automatic){
					cam_handle_shoot.animation.CrossFade("first_pose_camera",0.1f);
				}
				
				StartCoroutine(default_range(weapon[weapon_num].min1,weapon[weapon_num].max1));
			}
		}else if(Input.GetKey(KeyCode.Mouse0) && allow_shoot && !script_anim.kheshab_anim){	
			
			// Knife or remaining ammo allows firing; otherwise the else-if stops an ongoing burst.
			if(weapon[weapon_num].bullet_num_S>0 || weapon[weapon_num].knife){	
				if(!shoot_start){				
					// First frame of holding the mouse button: the spread resets to min1/max1, and
					// automatic weapons start spread growth, the sound timer and the looping
					// camera animation.
					shoot_start=true;
					shoot_while=true;
					
					if(cube_follower){
						cube_follower.localScale=new Vector3(cube_follower.localScale.x,cube_follower.localScale.y,(1.002f));
					}
					min=weapon[weapon_num].min1;
					max=weapon[weapon_num].max1;
					shoot_holding=0;
					if(weapon[weapon_num].automatic){
						StartCoroutine(change_range(weapon[weapon_num].min2,weapon[weapon_num].max2));
						StartCoroutine("play_sound");
						
						if(!script_anim.shoot_state){
							cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim].wrapMode=WrapMode.Loop;
							cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim].speed=weapon[weapon_num].handle_shoot_speed;
							cam_handle_shoot.animation.CrossFade(weapon[weapon_num].cam_handle_anim,0.1f);
						}else{
							cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim_low].wrapMode=WrapMode.Loop;
							cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim_low].speed=weapon[weapon_num].handle_shoot_speed;
							cam_handle_shoot.animation.CrossFade(weapon[weapon_num].cam_handle_anim_low,0.1f);
						}
					}
				}
				
				//while
				if(next_shoot && shoot_dellay<=0){
					next_shoot=false;
					
					
					if(!weapon[weapon_num].knife && !weapon[weapon_num].grenade){
						weapon[weapon_num].bullet_num--;
						weapon[weapon_num].bullet_num_S--;
						// Recoil: each bullet shifts MouseLook's vertical rotation by the weapon's
						// lagad.
						script_mouse.rotationY+=weapon[weapon_num].lagad;
						muzzles_obj[weapon_num].SetActiveRecursively(true);
						
						// New random aim point inside the current min to max viewport range.
						screenCenter = new Vector3(UnityEngine.Random.Range(min,max), UnityEngine.Random.Range(min,max), 0); 
						Ray cam_ray=cam.camera.ViewportPointToRay(screenCenter);
						RaycastHit hit;
						if(Physics.Raycast(cam_ray, out hit,Mathf.Infinity ,mask_layer_shoot))
						{
							if(hit.collider.tag=="concrete"){
								concrete.transform.position=hit.point;
								concrete.Play();
							}else if(hit.collider.tag=="wood"){
								wood.transform.position=hit.point;
								wood.Play();
							}else if(hit.collider.tag=="metal"){
								metal.transform.position=hit.point;
								metal.Play();
							}else if(hit.collider.tag=="dirt"){
								dirt.transform.position=hit.point;
								dirt.Play();
							}else if(hit.collider.tag=="sand"){
								sand.transform.position=hit.point;
								sand.Play();
							}else if(hit.collider.tag=="blood_chest"){
								blood.transform.position=hit.point;
								blood.Play();
								
								NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
								Vector3 pos=transform.position;
								script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,weapon[weapon_num].damage,0);
							}else if(hit.collider.tag=="blood_belly"){
								blood.transform.position=hit.point;
								blood.Play();
								
								NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
								Vector3 pos=transform.position;
								int dmg=Convert.ToInt32(weapon[weapon_num].damage*0.9f);
								script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,dmg,0);
							}else if(hit.collider.tag=="blood_shoulder" || hit.collider.tag=="blood_leg"){
								blood.transform.position=hit.point;
								blood.Play();
								
								NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
								Vector3 pos=transform.position;
								
								int dmg=Convert.ToInt32(weapon[weapon_num].damage*0.8f);
								script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,dmg,0);
							}else if(hit.collider.tag=="blood_forearm" || hit.collider.tag=="blood_shin"){
								blood.transform.position=hit.point;
								blood.Play();
								
								NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
								Vector3 pos=transform.position;
								
								int dmg=Convert.ToInt32(weapon[weapon_num].damage/2);
								script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,dmg,0);
							}else if(hit.collider.tag=="blood_head"){
								blood.transform.position=hit.point;
								blood.Play();
								
								NetworkViewID viewID=hit.collider.GetComponent<parent_viewID>().viewID.viewID;
								
								// Headshot money is added only while the target is not yet marked
								// dead.
								if(!hit.collider.GetComponent<parent_viewID>().script_health.die){
									money+=200;
									money_S+=200;
								}
								
								Vector3 pos=transform.position;
								script_network.networkView.RPC("shoot_to_player",RPCMode.All,pos,hit.point,viewID,weapon[weapon_num].head_damage,1);
							}else{
								concrete.transform.position=hit.point;
								concrete.Play();
							}

						}

					}
					
					
					// Non-automatic weapons widen the spread per shot and play their own
					// animations and the single-shot sound.
					if(!weapon[weapon_num].automatic){
						StartCoroutine(change_range(weapon[weapon_num].min2,weapon[weapon_num].max2));
						if(!weapon[weapon_num].knife && !weapon[weapon_num].grenade){
							script_anim.snipe_shoot();
							cam_handle_shoot.animation[weapon[weapon_num].cam_handle_anim].speed=weapon[weapon_num].handle_shoot_speed;
							cam_handle_shoot.animation.CrossFade(weapon[weapon_num].cam_handle_anim,0.1f);
						}else if(weapon[weapon_num].knife){
							script_anim.knife_shoot();
						}else if(weapon[weapon_num].grenade){
							weapon[weapon_num].bullet_num--;
							weapon[weapon_num].bullet_num_S--;
							script_anim.knife_shoot();
							script_weapons_network.networkView.RPC("grenade",RPCMode.Others);
							// Unlike the Android path, script_shoot on the grenade is not assigned
							// here before drop.
							weapons_obj[weapon_num].GetComponent<grenade>().drop();
						}
						
						red_soldier.audio.loop=false;
						red_soldier.audio.time=0;
						red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
						red_soldier.audio.Play();
					}
					
					// Starts the cooldown that lets the next shot fire once shoot_dellay has run
					// out.
					shoot_dellay=weapon[weapon_num].shoot_dellay_amount;
					mozzle_dellay=weapon[weapon_num].mozzle_dellay_amount;
					StartCoroutine("dellay_shoot");
				}
			}else if(shoot_start){//should be once with down and holding
				if(automatic_sound){
					automatic_sound=false;
					shoot_while=false;
					
					red_soldier.audio.loop=false;
					red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
					red_soldier.audio.time=weapon[weapon_num].end_sound_time;
					red_soldier.audio.Play();
				}else if(weapon[weapon_num].automatic){
					shoot_while=false;
					
					red_soldier.audio.loop=false;
					red_soldier.audio.time=0;
					red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
					red_soldier.audio.Play();
				}
				
				shoot_start=false;	
				
				if(cube_follower){
					cube_follower.localScale=new Vector3(cube_follower.localScale.x,cube_follower.localScale.y,(1.001f));
				}
				if(weapon[weapon_num].automatic){
					cam_handle_shoot.animation.CrossFade("first_pose_camera",0.1f);
				}
				
				StartCoroutine(default_range(weapon[weapon_num].min1,weapon[weapon_num].max1));
			}
		}else if(Input.GetKeyUp(KeyCode.Mouse0) || shoot_start || neshane_degree!=weapon[weapon_num].min_neshane ||
		         ((script_anim.kheshab_anim || script_anim.run_anim) && shoot_start)){		//reset neshane and soton	
	
			// Ends a burst: stops or tails the sound, clears shoot_start and restores
			// cube_follower's scale.
			if(shoot_start){
				if(automatic_sound){
					automatic_sound=false;
					shoot_while=false;
					
					red_soldier.audio.loop=false;
					red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
					red_soldier.audio.time=weapon[weapon_num].end_sound_time;
					red_soldier.audio.Play();
				}else if(weapon[weapon_num].automatic){
					shoot_while=false;
					
					red_soldier.audio.loop=false;
					red_soldier.audio.time=0;
					red_soldier.audio.clip=weapon[weapon_num].singleshot_sound;
					red_soldier.audio.Play();
				}
				
				shoot_start=false;
				
				if(cube_follower){
					cube_follower.localScale=new Vector3(cube_follower.localScale.x,cube_follower.localScale.y,(1.001f));
				}
			}
			
			if(weapon[weapon_num].automatic){
				cam_handle_shoot.animation.CrossFade("first_pose_camera",0.1f);
			}

			// Pulls the spread back towards min1/max1 and the crosshair back to min_neshane.
			StartCoroutine(default_range(weapon[weapon_num].min1,weapon[weapon_num].max1));
		}


		//weapon change
		if(Input.GetKeyDown(KeyCode.Alpha1)){
			// Number keys pick slots 0 to 3; change_weapon runs only when the slot holds a
			// different weapon from the one equipped.
			weapon_num=active_weapons[0,0];
			if(con_weapon != weapon_num){
				last_weapon=con_weapon;
				con_weapon=weapon_num;
				change_weapon();
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)){
			weapon_num=active_weapons[1,0];
			if(con_weapon != weapon_num){
				last_weapon=con_weapon;
				con_weapon=weapon_num;
				change_weapon();
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha3)){
			weapon_num=active_weapons[2,0];
			if(con_weapon != weapon_num){
				last_weapon=con_weapon;
				con_weapon=weapon_num;
				change_weapon();
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha4)){
			weapon_num=active_weapons[3,0];
			if(con_weapon != weapon_num){
				last_weapon=con_weapon;
				con_weapon=weapon_num;
				change_weapon();
			}
		}



		//enable shopping
		if(script_server.server_mode==Server.server_modes.count_down){
			if(Input.GetKeyDown(KeyCode.B)){
				if(!shopping){
					shopping=true;
					script_server.script_joystick.disable_joystick();
				}else{
					shopping=false;
					script_server.script_joystick.enable_joystick();

				}
			}
		}
	}

	void OnGUI(){
		// Scales the 1024x768 layout to the screen: on 2048x1536 both factors are 2, so a 25-wide
		// rect draws 50 pixels wide.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero,Quaternion.identity,new Vector3(1f*Screen.width/X,1f*Screen.height/Y,1)); 
		GUI.skin.label.alignment=TextAnchor.MiddleCenter;

		//neshane
		GUI.skin.label.normal.background=weapon[weapon_num].texture_neshane;
		GUI.depth=-2;	
		GUI.color = new Color(1, 1, 1, alpha_neshane);
		GUI.Label(new Rect(0,0,X,Y),string.Empty);	

		GUI.color = new Color(1, 1, 1, 1);	
		//////////////////////////////////////////

		GUI.depth=1;
		///skill of gloal curser
		if(!script_server.loading){
			if(shoot_view){
													
				// Entering the scope narrows the main camera's field of view to 20 and fades the
				// overlay in over seven frames (7 x 0.15 exceeds 1, then it is clamped to 1).
				if(alpha_neshane==0){
					Camera.mainCamera.fieldOfView=20;
					StartCoroutine(fade_neshane());
				}
			}else if(normal_view){
				// The fade-out starts only once the overlay is fully opaque.
				if(alpha_neshane>=1){
					StartCoroutine(fade_out_neshane());
				}
	
				GUI.skin.label.fontSize=font_size;
				GUI.skin.label.font=font;
				GUI.skin.label.alignment=TextAnchor.MiddleCenter;
				GUI.skin.label.normal.textColor=Color.white;
				GUI.skin.label.normal.background=v_neshane;
				if(red_neshane){
					GUI.color=Color.red;
				}else{
					GUI.color=Color.white;
				}
				// Four crosshair pieces around the centre (512, 384): top and bottom at 17 times
				// neshane_degree vertically, right and left at 13 times it horizontally.
				GUI.Label(new Rect((X/2) - 12.5f,(Y/2) - (17*neshane_degree),25,12),string.Empty);
			
				GUI.skin.label.normal.background=h_neshane;
				GUI.Label(new Rect((X/2) + (13*neshane_degree),(Y/2) - 6,12,25),string.Empty);
			
				GUI.skin.label.normal.background=v_neshane;
				GUI.Label(new Rect((X/2) - 12.5f,(Y/2) + (17*neshane_degree),25,12),string.Empty);
			
				GUI.skin.label.normal.background=h_neshane;
				GUI.Label(new Rect((X/2) - (11+(13*neshane_degree)),(Y/2) - 6,12,25),string.Empty);
				GUI.color=Color.white;
			}
			

			//HUD args
			GUI.skin.label.alignment=TextAnchor.UpperLeft;
			// Dark HUD panel with icons for health, ammo, heartbeat and money, spaced 54 virtual
			// pixels apart.
			GUI.skin.label.normal.background=guis_bg_black;//
			GUI.Label(new Rect(20,20,170,207),string.Empty);
			
			GUI.skin.label.normal.background=health_gui;
			GUI.Label(new Rect(20,20,45,45),string.Empty);
			
			GUI.skin.label.normal.background=bullet_gui;
			GUI.Label(new Rect(20,20+54,45,45),string.Empty);

			GUI.skin.label.normal.background=heartbeat_gui;
			GUI.Label(new Rect(20,20+54+54,45,45),string.Empty);
			
			GUI.skin.label.normal.background=money_gui;
			GUI.Label(new Rect(20,20+54+54+54,45,45),string.Empty);

			GUI.skin.label.normal.background=line_gui;//
			GUI.Label(new Rect(20+46,56,120,8),string.Empty);//health
			GUI.Label(new Rect(20+46,110,120,8),string.Empty);//bullet/kheshab
			GUI.Label(new Rect(20+46,164,120,8),string.Empty);//heart
			
			
			GUI.skin.label.alignment=TextAnchor.MiddleRight;
			GUI.skin.label.normal.background=line_bg_black;
			// Each overlay starts at the bar's right end (x = 186), with width equal to the filled
			// length minus 120: 0 at full, -120 at empty. For HP_S 75 it is 90 - 120 = -30.
			GUI.Label(new Rect(20+46+120,56,((script_health.HP_S*120/100)-120),8),string.Empty);//health

			// Skipped when kheshab_S is zero so the division cannot fail; with 25 of 100 bullets
			// the width is 30 - 120 = -90.
			if(weapon[weapon_num].kheshab_S!=0)
				GUI.Label(new Rect(20+46+120,110,((weapon[weapon_num].bullet_num_S*120/weapon[weapon_num].kheshab_S)-120),8),string.Empty);//bullet
			
			GUI.Label(new Rect(20+46+120,164,((script_health.PW_S*120/100)-120),8),string.Empty);//heart
			
			
			GUI.skin.label.alignment=TextAnchor.MiddleCenter;
			GUI.skin.label.normal.background=null;
			GUI.skin.label.fontSize=font_size+2;
			GUI.Label(new Rect(20,20,215,50),script_health.HP_S.ToString());//health
			// Reserve count drawn to the right of the "magazine /" label.
			GUI.Label(new Rect(20+30,20+54,215,50),weapon[weapon_num].total_bullet_S.ToString());//bullet
			GUI.Label(new Rect(20-25,20+54,215,50),weapon[weapon_num].bullet_num_S+" /");//kheshab
			GUI.Label(new Rect(20,20+54+54,215,50),script_health.PW_S.ToString());//heart
			GUI.Label(new Rect(20,20+54+54+54+3,215,50),money_S.ToString());//money
			
			//shop
			if(shopping){
				// Shop buttons use black text on each item's own pictures; the common button style
				// is restored at the end of this block.
				GUI.skin.label.alignment=TextAnchor.MiddleCenter;
				GUI.skin.label.normal.background=guis_bg_white;
				GUI.skin.label.normal.textColor=Color.black;
				GUI.skin.button.alignment=TextAnchor.MiddleCenter;
				GUI.skin.button.normal.textColor=Color.black;
				GUI.skin.button.hover.textColor=Color.black;
				GUI.skin.button.active.textColor=Color.black;



				GUI.depth=0;
				// First row: entries 0 to 2, which set slot 1 of active_weapons.
				for(int i=0;i<3;i++){
					// snipe_magazin
					if(i<3){
						// Disabled only when the item is unaffordable and not yet owned; owned
						// items stay clickable to re-equip.
						if(weapon_shop[i].price>money_S && !weapon_shop[i].active && !weapon_shop[i].selled){
							GUI.enabled=false;
						}else{
							GUI.enabled=true;
						}
						
						if(!weapon_shop[i].active){
							GUI.skin.button.normal.background=weapon_shop[i].pic;
							GUI.skin.button.hover.background=weapon_shop[i].pic_hover;
							GUI.skin.button.active.background=weapon_shop[i].pic;
						}else{
							GUI.skin.button.normal.background=weapon_shop[i].pic_active;
							GUI.skin.button.hover.background=weapon_shop[i].pic_active;
							GUI.skin.button.active.background=weapon_shop[i].pic_active;
						}
						
						// Columns run right to left: i = 0 at x 754, 1 at 484, 2 at 214 in virtual
						// pixels.
						if(GUI.Button(new Rect(X-(270+(i*270)),110,250,120),string.Empty)){
							// Buying deducts the price from both money fields, marks the item
							// owned and active, puts its weapon in slot 1 and equips it.
							if(!weapon_shop[i].selled && weapon_shop[i].price<=money_S){
								money-=weapon_shop[i].price;
								money_S-=weapon_shop[i].price;
								weapon_shop[i].selled=true;
								weapon_shop[i].active=true;
								
								active_weapons[1,0]=weapon_shop[i].num;
								
								weapon_num=active_weapons[1,0];
								if(con_weapon != weapon_num){
									last_weapon=con_weapon;
									con_weapon=weapon_num;
									change_weapon();
								}
								
								// Only one item per row group stays active; here the other two
								// first-row entries are cleared.
								for(int j=0;j<3;j++){
									if(j!=i){
										weapon_shop[j].active=false;
									}
								}
							}else if(weapon_shop[i].selled && !weapon_shop[i].active){
								// Re-equipping an owned item costs nothing and repeats the slot
								// and equip steps.
								weapon_shop[i].active=true;
								active_weapons[1,0]=weapon_shop[i].num;
								
								weapon_num=active_weapons[1,0];
								if(con_weapon != weapon_num){
									last_weapon=con_weapon;
									con_weapon=weapon_num;
									change_weapon();
								}
								
								for(int j=0;j<3;j++){
									if(j!=i){
										weapon_shop[j].active=false;
									}
								}
							}
						}

						// Label under each button: the first Persian word for owned and active,
						// the second for owned but inactive, or the price.
						if(weapon_shop[i].selled && weapon_shop[i].active){
							GUI.Label(new Rect(X-(270+(i*270)),230,250,30),persian_words[0]);
						}else if(weapon_shop[i].selled && !weapon_shop[i].active){
							GUI.Label(new Rect(X-(270+(i*270)),230,250,30),persian_words[1]);
						}else{
							GUI.Label(new Rect(X-(270+(i*270)),230,250,30),"$"+weapon_shop[i].price);
						}

						GUI.enabled=true;
					}

				}

				
				// Entries 3 to 5, a second row that sets slot 0.
				for(int i=0;i<3;i++){
					//snipe
					if(weapon_shop[i+3].price>money_S && !weapon_shop[i+3].active && !weapon_shop[i+3].selled){
						GUI.enabled=false;
					}else{
						GUI.enabled=true;
					}
					
					if(!weapon_shop[i+3].active){
						GUI.skin.button.normal.background=weapon_shop[i+3].pic;
						GUI.skin.button.hover.background=weapon_shop[i+3].pic_hover;
						GUI.skin.button.active.background=weapon_shop[i+3].pic;
					}else{
						GUI.skin.button.normal.background=weapon_shop[i+3].pic_active;
						GUI.skin.button.hover.background=weapon_shop[i+3].pic_active;
						GUI.skin.button.active.background=weapon_shop[i+3].pic_active;
					}
					
					if(GUI.Button(new Rect(X-(270+(i*270)),270,250,120),string.Empty)){
						if(!weapon_shop[i+3].selled && weapon_shop[i+3].price<=money_S){
							money-=weapon_shop[i+3].price;
							money_S-=weapon_shop[i+3].price;
							weapon_shop[i+3].selled=true;
							weapon_shop[i+3].active=true;
							
							// Rows two to four all write slot 0, so buying here replaces whatever
							// item from entries 3 to 11 held it.
							active_weapons[0,0]=weapon_shop[i+3].num;
							
							weapon_num=active_weapons[0,0];
							if(con_weapon != weapon_num){
								last_weapon=con_weapon;
								con_weapon=weapon_num;
								change_weapon();
								
							}
							
							// Clears active on every other entry from 3 to 11, since they share
							// slot 0.
							for(int j=3;j<3+9;j++){
								if(j!=i+3){
									weapon_shop[j].active=false;
								}
							}
						}else if(weapon_shop[i+3].selled && !weapon_shop[i+3].active){
							weapon_shop[i+3].active=true;
							active_weapons[0,0]=weapon_shop[i+3].num;
							
							weapon_num=active_weapons[0,0];
							if(con_weapon != weapon_num){
								last_weapon=con_weapon;
								con_weapon=weapon_num;
								change_weapon();
							}
							
							for(int j=3;j<3+9;j++){
								if(j!=i+3){
									weapon_shop[j].active=false;
								}
							}
						}
					}

					if(weapon_shop[i+3].selled && weapon_shop[i+3].active){
						GUI.Label(new Rect(X-(270+(i*270)),390,250,30),persian_words[0]);
					}else if(weapon_shop[i+3].selled && !weapon_shop[i+3].active){
						GUI.Label(new Rect(X-(270+(i*270)),390,250,30),persian_words[1]);
					}else{
						GUI.Label(new Rect(X-(270+(i*270)),390,250,30),"$"+weapon_shop[i+3].price);
					}

					GUI.enabled=true;
				}
				
				// Entries 6 to 8, the third row, also written to slot 0.
				for(int i=0;i<3;i++){
					//magazin
					if(weapon_shop[i+6].price>money_S && !weapon_shop[i+6].active && !weapon_shop[i+6].selled){
						GUI.enabled=false;
					}else{
						GUI.enabled=true;
					}
					
					if(!weapon_shop[i+6].active){
						GUI.skin.button.normal.background=weapon_shop[i+6].pic;
						GUI.skin.button.hover.background=weapon_shop[i+6].pic_hover;
						GUI.skin.button.active.background=weapon_shop[i+6].pic;
					}else{
						GUI.skin.button.normal.background=weapon_shop[i+6].pic_active;
						GUI.skin.button.hover.background=weapon_shop[i+6].pic_active;
						GUI.skin.button.active.background=weapon_shop[i+6].pic_active;
					}
					
					if(GUI.Button(new Rect(X-(270+(i*270)),430,250,120),string.Empty)){
						if(!weapon_shop[i+6].selled && weapon_shop[i+6].price<=money_S){
							money-=weapon_shop[i+6].price;
							money_S-=weapon_shop[i+6].price;
							weapon_shop[i+6].selled=true;
							weapon_shop[i+6].active=true;
							
							active_weapons[0,0]=weapon_shop[i+6].num;
							
							weapon_num=active_weapons[0,0];
							if(con_weapon != weapon_num){
								last_weapon=con_weapon;
								con_weapon=weapon_num;
								change_weapon();
							}
							
							for(int j=3;j<3+9;j++){
								if(j!=i+6){
									weapon_shop[j].active=false;
								}
							}
						}else if(weapon_shop[i+6].selled && !weapon_shop[i+6].active){
							weapon_shop[i+6].active=true;
							active_weapons[0,0]=weapon_shop[i+6].num;
							
							weapon_num=active_weapons[0,0];
							if(con_weapon != weapon_num){
								last_weapon=con_weapon;
								con_weapon=weapon_num;
								change_weapon();
							}
							
							for(int j=3;j<3+9;j++){
								if(j!=i+6){
									weapon_shop[j].active=false;
								}
							}
						}
					}

					if(weapon_shop[i+6].selled && weapon_shop[i+6].active){
						GUI.Label(new Rect(X-(270+(i*270)),550,250,30),persian_words[0]);
					}else if(weapon_shop[i+6].selled && !weapon_shop[i+6].active){
						GUI.Label(new Rect(X-(270+(i*270)),550,250,30),persian_words[1]);
					}else{
						GUI.Label(new Rect(X-(270+(i*270)),550,250,30),"$"+weapon_shop[i+6].price);
					}

					GUI.enabled=true;
				}

				// Entries 9 to 11, the fourth row, also written to slot 0.
				for(int i=0;i<3;i++){
					//grenade
					if(weapon_shop[i+9].price>money_S && !weapon_shop[i+9].active && !weapon_shop[i+9].selled){
						GUI.enabled=false;
					}else{
						GUI.enabled=true;
					}
					
					if(!weapon_shop[i+9].active){
						GUI.skin.button.normal.background=weapon_shop[i+9].pic;
						GUI.skin.button.hover.background=weapon_shop[i+9].pic_hover;
						GUI.skin.button.active.background=weapon_shop[i+9].pic;
					}else{
						GUI.skin.button.normal.background=weapon_shop[i+9].pic_active;
						GUI.skin.button.hover.background=weapon_shop[i+9].pic_active;
						GUI.skin.button.active.background=weapon_shop[i+9].pic_active;
					}
					
					if(GUI.Button(new Rect(X-(270+(i*270)),590,250,120),string.Empty)){
						if(!weapon_shop[i+9].selled && weapon_shop[i+9].price<=money_S){
							money-=weapon_shop[i+9].price;
							money_S-=weapon_shop[i+9].price;
							weapon_shop[i+9].selled=true;
							weapon_shop[i+9].active=true;
							
							active_weapons[0,0]=weapon_shop[i+9].num;
							
							weapon_num=active_weapons[0,0];
							if(con_weapon != weapon_num){
								last_weapon=con_weapon;
								con_weapon=weapon_num;
								change_weapon();
							}
							
							for(int j=3;j<3+9;j++){
								if(j!=i+9){
									weapon_shop[j].active=false;
								}
							}
						}else if(weapon_shop[i+9].selled && !weapon_shop[i+9].active){
							weapon_shop[i+9].active=true;
							active_weapons[0,0]=weapon_shop[i+9].num;
							
							weapon_num=active_weapons[0,0];
							if(con_weapon != weapon_num){
								last_weapon=con_weapon;
								con_weapon=weapon_num;
								change_weapon();
							}
							
							for(int j=3;j<3+9;j++){
								if(j!=i+9){
									weapon_shop[j].active=false;
								}
							}
						}
					}

					if(weapon_shop[i+9].selled && weapon_shop[i+9].active){
						GUI.Label(new Rect(X-(270+(i*270)),710,250,30),persian_words[0]);
					}else if(weapon_shop[i+9].selled && !weapon_shop[i+9].active){
						GUI.Label(new Rect(X-(270+(i*270)),710,250,30),persian_words[1]);
					}else{
						GUI.Label(new Rect(X-(270+(i*270)),710,250,30),"$"+weapon_shop[i+9].price);
					}

					GUI.enabled=true;
				}

				// Back button, styled with the general button textures; it closes the shop,
				// re-enables the joystick and the server's menu button.
				GUI.skin.button.normal.background=button_normal;
				GUI.skin.button.hover.background=button_hover;
				GUI.skin.button.active.background=button_hover;
				GUI.skin.button.onNormal.background=button_hover;
				GUI.skin.button.onHover.background=button_hover;
				GUI.skin.button.onActive.background=button_hover;
				GUI.skin.button.normal.textColor=new Color32(255,255,255,200);
				GUI.skin.button.hover.textColor=new Color32(10,10,10,200);
				GUI.skin.button.active.textColor=new Color32(255,255,255,200);
				GUI.skin.button.onNormal.textColor=new Color32(255,255,255,200);
				GUI.skin.button.onHover.textColor=new Color32(10,10,10,200);
				GUI.skin.button.onActive.textColor=new Color32(255,255,255,200);
				if(GUI.Button(new Rect(20,Y-104,180,75),persian_words[2])){
					shopping=false;
					script_server.script_joystick.enable_joystick();
					script_server.menu_btn.enable=true;
				}

				// Resets the skin's button and label state so later GUI code does not inherit the
				// shop styling.
				GUI.skin.button.normal.background=guis_bg_white;
				GUI.skin.button.hover.background=guis_bg_whiteHover;
				GUI.skin.button.active.background=guis_bg_white;
				GUI.skin.button.normal.textColor=Color.black;
				GUI.skin.button.hover.textColor=Color.black;
				GUI.skin.button.active.textColor=Color.black;

				GUI.skin.label.padding.top=skin.label.padding.top;
			
				GUI.skin.label.margin.top=skin.label.margin.top;

				GUI.skin.label.alignment=TextAnchor.UpperLeft;
				GUI.skin.label.normal.textColor=Color.white;
			}
///////////////////////
			if(script_server.server_mode==Server.server_modes.count_down && !shopping){
				// Outside the shop during count_down, the fourth Persian label is drawn twice:
				// first plain in black, then with down_messagegui behind it in white, offset by a
				// few pixels.
				GUI.skin.label.alignment=TextAnchor.MiddleCenter;
				GUI.skin.label.fontSize=font_size+2;
				GUI.skin.label.normal.textColor=Color.black;
				GUI.Label(new Rect(X/2-140,Y-200,240,70),persian_words[3]);
				GUI.skin.label.normal.textColor=Color.white;
				GUI.skin.label.normal.background=down_messagegui;
				GUI.Label(new Rect(X/2-142,Y-212,240,90),persian_words[3]);
				GUI.skin.label.alignment=TextAnchor.UpperRight;
				GUI.skin.label.normal.background=null;
			}
		}
			//////////////////////////////
	}

	/// <summary>
	/// Fire cooldown shared by both fire paths. Each frame it subtracts deltaTime from shoot_dellay
	/// and mozzle_dellay and hides the muzzle once mozzle_dellay expires. For knives, it calls
	/// stay_anim every frame in the last 0.1 s. When shoot_dellay drops below zero, it hides the
	/// muzzle, sets next_shoot, and returns non-automatic, non-knife weapons to the stay animation.
	/// </summary>
	IEnumerator dellay_shoot(){
		while(shoot_dellay>=0){
			shoot_dellay-=Time.deltaTime;
			mozzle_dellay-=Time.deltaTime;
			if(mozzle_dellay<=0){
				muzzles_obj[weapon_num].SetActiveRecursively(false);
			}
			if(weapon[weapon_num].knife && shoot_dellay<=0.1f && !weapon[weapon_num].grenade){
				script_anim.stay_anim();
			}
			yield return new WaitForEndOfFrame();
		}
		muzzles_obj[weapon_num].SetActiveRecursively(false);
		next_shoot=true;
		if(!weapon[weapon_num].automatic && !weapon[weapon_num].knife){
			script_anim.stay_anim();
		}
		StopCoroutine("dellay_shoot");
	}

	//change rang private IEnumerator
	IEnumerator change_range(float min_max,float max_max){
		while(min>=min_max){
			min-=(0.01f);
			max+=(0.01f);
			if((neshane_degree+0.1f)<weapon[weapon_num].max_neshane){
				neshane_degree+=0.1f;
			}
			yield return new WaitForEndOfFrame();
		}
		min=weapon[weapon_num].min2;
		max=weapon[weapon_num].max2;
		neshane_degree=weapon[weapon_num].max_neshane;
		StopCoroutine("change_range");
	}

	/// <summary>
	/// Narrows the spread by 0.02 per frame and shrinks neshane_degree by 0.1 while it stays above
	/// min_neshane, then snaps to min1/max1 and min_neshane. From min 0.44 with min_min 0.48, it
	/// takes three steps (0.44, 0.46, 0.48) before ending.
	/// </summary>
	IEnumerator default_range(float min_min,float max_min){
		while(min<=min_min){
			if(min<=min_min){
				min+=(0.02f);
				max-=(0.02f);
			}
			if((neshane_degree-0.1f)>weapon[weapon_num].min_neshane){
				neshane_degree-=0.1f;
			}
			yield return new WaitForEndOfFrame();
		}
		min=weapon[weapon_num].min1;
		max=weapon[weapon_num].max1;
		neshane_degree=weapon[weapon_num].min_neshane;
		StopCoroutine("default_range");
	}

	/// <summary>
	/// Equips weapon_num: stops the kheshab sound, plays the weapon's stay camera animation at
	/// double speed, and shows only weapons_obj[weapon_num] with its muzzle hidden. It resets the
	/// spread multiplier and loads the single-shot clip, then starts a draw animation on
	/// player_anim's weapon: anims[3] for indices 0 to 2 and 9 to 11, anims[4] for 3 to 8, none
	/// otherwise. Finally it tells player_anim.
	/// </summary>
	public void change_weapon(){
		script_anim.kheshab_audioSource.Stop();

		cam_handle_shoot.animation[weapon[weapon_num].cam_handle_stay_anim].wrapMode=WrapMode.Default;
		cam_handle_shoot.animation[weapon[weapon_num].cam_handle_stay_anim].speed=2.0f;
		cam_handle_shoot.animation.Play(weapon[weapon_num].cam_handle_stay_anim);
		
		for (int i=0; i<weapons_obj.Length; i++) {
			if(weapon_num==i){
				weapons_obj[i].gameObject.SetActiveRecursively(true);
				muzzles_obj[i].SetActiveRecursively(false);
				neshane_degree=weapon[i].min_neshane;
				
				red_soldier.audio.clip=weapon[i].singleshot_sound;
			}else{
				weapons_obj[i].gameObject.SetActiveRecursively(false);
			}
		}
		if(weapon_num==9 || weapon_num==10 || weapon_num==11 || weapon_num==0 || weapon_num==1  || weapon_num==2){
			script_anim.weapons[weapon_num].animation[script_anim.weapons_anims[weapon_num].anims[3]].speed=2.0f;
			script_anim.weapons[weapon_num].animation.CrossFade(script_anim.weapons_anims[weapon_num].anims[3],0.1f);
		}else if(weapon_num==3 || weapon_num==4 || weapon_num==5 || weapon_num==6 || weapon_num==7 || weapon_num==8){
			script_anim.weapons[weapon_num].animation[script_anim.weapons_anims[weapon_num].anims[4]].speed=2.0f;
			script_anim.weapons[weapon_num].animation.CrossFade(script_anim.weapons_anims[weapon_num].anims[4],0.1f);
		}

		script_anim.change_weapon(weapon_num);
	}

	/// <summary>
	/// Replays the current weapon's stay camera animation once at speed 2, the same as the first
	/// step of change_weapon.
	/// </summary>
	public void reset_cam_handle_shoot(){
		cam_handle_shoot.animation[weapon[weapon_num].cam_handle_stay_anim].wrapMode=WrapMode.Default;
		cam_handle_shoot.animation[weapon[weapon_num].cam_handle_stay_anim].speed=2.0f;
		cam_handle_shoot.animation.Play(weapon[weapon_num].cam_handle_stay_anim);
	}

	/// <summary>
	/// Raises shoot_holding by 0.001 each frame while firing is held; after about eight frames it
	/// reaches 0.008 and switches red_soldier to the looping automatic clip. Releasing earlier ends
	/// the loop without the switch.
	/// </summary>
	IEnumerator play_sound(){
		while(shoot_start && shoot_while){
			shoot_holding+=0.001f;
			if(shoot_holding>=0.008f){
				if(!automatic_sound){
					automatic_sound=true;					
					
					red_soldier.audio.loop=true;
					red_soldier.audio.clip=weapon[weapon_num].automaticshot_sound;
					red_soldier.audio.Play();
					
					shoot_while=false;
					StopCoroutine("play_sound");
				}
			}
			yield return null;
		}
		StopCoroutine("play_sound");
	}

	/// <summary>
	/// Raises the scope overlay's opacity by 0.15 per frame, then clamps it to exactly 1 so the
	/// fade-out condition in OnGUI matches.
	/// </summary>
	IEnumerator fade_neshane(){
		while(alpha_neshane<1){
			alpha_neshane+=0.15f;
			yield return new WaitForEndOfFrame();
		}
		alpha_neshane=1;
		StopCoroutine("fade_neshane");
	}
	/// <summary>
	/// Lowers opacity by 0.15 per frame and clamps to 0, which lets OnGUI start a new fade-in on
	/// the next scope entry.
	/// </summary>
	IEnumerator fade_out_neshane(){
		while(alpha_neshane>0){
			alpha_neshane-=0.15f;
			yield return new WaitForEndOfFrame();
		}
		alpha_neshane=0;
		StopCoroutine("fade_out_neshane");
	}
	/// <summary>
	/// Restores the fire state at once: hides the muzzle, sets next_shoot, resets spread and
	/// crosshair to rest values. shoot_dellay is left as it is, so Update still waits for it to
	/// reach zero.
	/// </summary>
	public void reset_shoot(){
		muzzles_obj[weapon_num].SetActiveRecursively(false);
		next_shoot=true;
		
		if(!weapon[weapon_num].automatic){
			script_anim.stay_anim();
		}
		min=weapon[weapon_num].min1;
		max=weapon[weapon_num].max1;
		neshane_degree=weapon[weapon_num].min_neshane;
	}
	public void allow_reshoot(){
		allow_shoot=true;
	}
	
	/// <summary>
	/// Steps the slot cursor 0, 1, 2, 3 and back to 0, and skips slot 3 when its weapon has no
	/// bullet_num_S left: from slot 2 with that weapon empty it lands on slot 0. The result is
	/// equipped without checking whether it is already held.
	/// </summary>
	public void nextWeapon(){
		activeWeaponNum++;
		if(activeWeaponNum>3){
			activeWeaponNum=0;
		}

		if(activeWeaponNum==3 && weapon[active_weapons[activeWeaponNum,0]].bullet_num_S==0){
			activeWeaponNum=0;
		}

		weapon_num=active_weapons[activeWeaponNum,0];
		last_weapon=con_weapon;
		con_weapon=active_weapons[activeWeaponNum,0];
		change_weapon();
	}

}
