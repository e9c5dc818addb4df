/*
 * Runs a refill zone that tops up the local player's two active weapons after a timed progress
 * bar, and shows status text through immediate-mode GUI. OnTriggerEnter stores the entering
 * player's player_shoot and player_health and raises check_bullet. The next Update compares each
 * weapon's capacity with the ammo it holds and then either starts reload_timer, sets full_ammo, or
 * sets not_allow when reloads are off. reload_timer grows red_width until the bar is full and then
 * refills the weapons. OnTriggerExit clears the flags and sets stop_reload, which makes a running
 * reload_timer end without refilling.
 */
using UnityEngine;
using System.Collections;

public class Ammo_Box : MonoBehaviour {

	public TextMesh ammo_text;
	public Transform real_player;

	/// <summary>
	/// Once a refill finishes, reload_timer sets this to false, and nothing in this class sets it
	/// back to true.
	/// </summary>
	public bool allow_reload;
	public float reload_speed;
	
	public GUISkin skin;
	public Font font;
	
	/// <summary>
	/// Both bar rectangles are in 1024x768 GUI units, the reference size in X and Y. red_width is
	/// the live progress value, reset to 0 and grown up to amount_timer.
	/// </summary>
	public float black_pos_x;
	public float black_pos_y;
	public float black_width;
	public float black_height;
	
	public float red_pos_x;
	public float red_pos_y;
	public float red_width;
	public float red_height;
	
	Texture2D black;
	Texture2D red;
	
	public Color32 black_color;
	public Color32 red_color;

	public bool not_allow;
	public bool stop_reload;
	public bool full_ammo;
	public bool reloading;
	
	/// <summary>
	/// This is the full width of the red bar. A reload lasts amount_timer / reload_speed seconds,
	/// so 10 / 5 gives 2 seconds.
	/// </summary>
	public float amount_timer=10;

	private bool check_bullet;
	
	/// <summary>
	/// Index 0 is shown while reloading, 1 when ammo is full and 2 when reloads are not allowed.
	/// Start converts each entry in place.
	/// </summary>
	private string[] messages={"در حال پر کردن مهمات","مهمات تکمیل می باشد","مهمات این راند تمام شد"};
	
	private ToFarsi farsi;
	private player_shoot script_shoot;
	private player_health script_health;
	private Server script_server;

	public int font_size=22;

	float X=1024;
	float Y=768;

	// Use this for initialization
	void Start () {
		// Needs a ToFarsi component on the same object. Without it, farsi is null and the loop
		// throws.
		farsi = GetComponent<ToFarsi>();
		for(int i = 0;i<messages.Length;i++)
		{
			messages[i] = farsi.tabdilfarsi(true,messages[i]);
		}
		
		ammo_text.text = farsi.tabdilfarsi(true,ammo_text.text);
		
		// These 1x1 textures serve as solid-colour label backgrounds for the bar.
		black = new Texture2D(1,1,TextureFormat.ARGB32,false);
		red = new Texture2D(1,1,TextureFormat.ARGB32,false);
		
		black.SetPixel(0,0,black_color);
		black.Apply();
		
		red.SetPixel(0,0,red_color);
		red.Apply();
		
	}
	
	// Update is called once per frame
	void Update () {
		// check_bullet is consumed once, except when reloads are off. That branch leaves it true,
		// so the check repeats each frame while the player stays inside.
		if(check_bullet)
		{
			if(allow_reload)
			{
				// Capacity is kheshab_num_S * kheshab_S and the held ammo is bullet_num_S +
				// total_bullet_S. With 4 * 30 = 120 and 25 + 60 = 85, 120 > 85 and a reload
				// starts. If either weapon falls short, both get refilled.
				int curr_bullet1=script_shoot.weapon[script_shoot.active_weapons[0,0]].kheshab_num_S*script_shoot.weapon[script_shoot.active_weapons[0,0]].kheshab_S;
				int curr_bullet_main1=script_shoot.weapon[script_shoot.active_weapons[0,0]].bullet_num_S+script_shoot.weapon[script_shoot.active_weapons[0,0]].total_bullet_S;
				
				int curr_bullet2=script_shoot.weapon[script_shoot.active_weapons[1,0]].kheshab_num_S*script_shoot.weapon[script_shoot.active_weapons[1,0]].kheshab_S;
				int curr_bullet_main2=script_shoot.weapon[script_shoot.active_weapons[1,0]].bullet_num_S+script_shoot.weapon[script_shoot.active_weapons[1,0]].total_bullet_S;
				
				if(curr_bullet1 > curr_bullet_main1 || curr_bullet2 > curr_bullet_main2)
				{
					check_bullet=false;
					reloading=true;
					red_width=0;
					StartCoroutine(reload_timer());
				}
				else
				{
					full_ammo = true;
					check_bullet=false;
				}
			}
			else
			{
				not_allow=true;
			}
		}
		// real_player is found lazily. The try/catch swallows errors until the server and its
		// player exist, and the lookup is retried every frame.
		if(real_player)
		{
			ammo_text.transform.LookAt(real_player);
			// LookAt aims the text's forward axis at the player. Taking 180 off y turns its
			// readable side toward them, and zeroing x and z keeps it upright.
			ammo_text.transform.localEulerAngles=new Vector3(0,ammo_text.transform.localEulerAngles.y-180,0);
		}
		else
		{
			try
			{
				script_server=GameObject.Find("server").GetComponent<Server>();
				real_player= script_server.real_player.GetComponent<server_link>().Fps_Controller;
			}
			catch{}
		}
	}
	
	void OnGUI()
	{
		// Scales 1024x768 layout coordinates to the screen. At 1920x1080 the scale is 1.875 by
		// 1.40625.
		GUI.matrix=Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width/X, Screen.height/Y, 1)); 
		
		GUI.skin.label.fontSize= font_size;
		GUI.skin.font = font;
		
		// reloading takes priority over full_ammo, which takes priority over not_allow. Nothing is
		// drawn while the player is dead.
		if(reloading)
		{
			if(!script_health.die)
			{
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				
				GUI.skin.label.normal.background=null;
				// The black copy sits 2 units down and right of the white one to act as a drop
				// shadow.
				GUI.Label(new Rect(22,Y-198,X,50),"<color=#000000>"+messages[0]+"</color>");
				GUI.Label(new Rect(20,Y-200,X,50),"<color=#ffffff>"+messages[0]+"</color>");
				
				GUI.skin.label.normal.background=black;
				GUI.Label(new Rect(black_pos_x,black_pos_y,black_width,black_height),"");
				
				GUI.skin.label.normal.background=red;
				GUI.Label(new Rect(red_pos_x,red_pos_y,red_width,red_height),"");
				
				// The skin is shared, so the background and alignment are restored for other GUI
				// code.
				GUI.skin.label.normal.background=null;
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
			}
			
		}
		else if(full_ammo)
		{
			if(!script_health.die)
			{
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				
				GUI.skin.label.normal.background=null;
				GUI.Label(new Rect(22,Y-198,X,50),"<color=#000000>"+messages[1]+"</color>");
				GUI.Label(new Rect(20,Y-200,X,50),"<color=#ffffff>"+messages[1]+"</color>");
			}
		}
		else if(not_allow)
		{
			if(!script_health.die)
			{
				GUI.skin.label.alignment = TextAnchor.UpperCenter;
				
				GUI.skin.label.normal.background=null;
				GUI.Label(new Rect(22,Y-198,X,50),"<color=#000000>"+messages[2]+"</color>");
				GUI.Label(new Rect(20,Y-200,X,50),"<color=#ffffff>"+messages[2]+"</color>");
			}
		}
		
	}
	
	void OnTriggerEnter(Collider soldier)
	{
		// Layers 15 and 16 are the ones set_layers gives Fps_Controller for group 1 and other
		// groups. networkView.isMine limits this to the local player's copy.
		if(soldier.gameObject.layer==15 || soldier.gameObject.layer==16)
		{
			if(soldier.gameObject.GetComponent<player_shoot>().soldier_parent.networkView.isMine)
			{
				script_shoot=soldier.gameObject.GetComponent<player_shoot>();
				script_health=soldier.gameObject.GetComponent<player_health>();
				check_bullet=true;
			}
		}
	}
	
	void OnTriggerExit(Collider soldier)
	{
		if(soldier.gameObject.layer==15 || soldier.gameObject.layer==16)
		{
			if(soldier.gameObject.GetComponent<player_ragdoll>().soldier_parent.networkView.isMine)
			{
				check_bullet=false;
				not_allow=false;
				full_ammo=false;
				// stop_reload makes the running coroutine leave its loop and skip the refill.
				if(reloading)
				{
					stop_reload=true;
					reloading=false;
				}
				
			}
		}
	}
	
	IEnumerator reload_timer()
	{
		
		// Refill sets bullet_num_S to kheshab_S and total_bullet_S to kheshab_S * (kheshab_num_S -
		// 1). With 30 and 4 that gives 30 + 90 = 120, which matches the capacity Update compares
		// against.
		while(red_width<amount_timer && !stop_reload) 
		{
			red_width+=Time.deltaTime*reload_speed;
			
			if(red_width>=amount_timer)
				red_width=amount_timer;
			
			yield return null;
		}
		if(!stop_reload)
		{
			script_shoot.weapon[script_shoot.active_weapons[0,0]].bullet_num_S = script_shoot.weapon[script_shoot.active_weapons[0,0]].kheshab_S;
			script_shoot.weapon[script_shoot.active_weapons[0,0]].total_bullet_S = script_shoot.weapon[script_shoot.active_weapons[0,0]].kheshab_S * (script_shoot.weapon[script_shoot.active_weapons[0,0]].kheshab_num_S-1);
			
			script_shoot.weapon[script_shoot.active_weapons[1,0]].bullet_num_S = script_shoot.weapon[script_shoot.active_weapons[1,0]].kheshab_S;
			script_shoot.weapon[script_shoot.active_weapons[1,0]].total_bullet_S = script_shoot.weapon[script_shoot.active_weapons[1,0]].kheshab_S * (script_shoot.weapon[script_shoot.active_weapons[1,0]].kheshab_num_S-1);   
			
			allow_reload=false;
			reloading=false;
			full_ammo=true;
			
			audio.Play();
		}
		// Cleared here so a later reload is not cancelled at once.
		stop_reload=false;
		StopCoroutine("reload_timer");
	}
}
