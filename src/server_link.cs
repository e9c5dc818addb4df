/*
 * Links one networked player object to the scene's server and spawn points, and switches its
 * controller components between locked and unlocked. enable_character places the player at a team
 * spawn slot and announces it over RPC. It enables the components, then locks movement, input and
 * shooting, while MouseLook stays on. Unlocking comes later: server_tasks(0) starts unlock_dellay,
 * which calls unlock_player after unlockDellayAmount seconds. The three set_layer methods give
 * each body rigidbody and the controller a team layer and texture set, and record the group in the
 * server's players_toalInfo list.
 */
using UnityEngine;
using System.Collections;

public class server_link : MonoBehaviour {
	
	/// <summary>
	/// This is the delay in seconds between server_tasks(0) and unlock_player. unlockDellayTime
	/// doubles as a guard, since a nonzero value means an unlock is pending.
	/// </summary>
	private float unlockDellayAmount = 0.1f;
//-----------------------moaasese-public--------------------
	public Transform Fps_Controller;
	public Transform third_person;
	public Transform first_person;
	public Transform soldier_anim;
	/// <summary>
	/// Hidden in the Inspector because Start fills these by scene lookup.
	/// </summary>
	[HideInInspector]
	public Transform solierPositions;
	[HideInInspector]
	public Transform server_obj;

	public SkinnedMeshRenderer Third_personMesh;
	public SkinnedMeshRenderer First_personMesh;
	
	public Texture black_textureBody;
	public Texture black_texturehead;
	public Texture white_textureBody;
	public Texture white_texturehead;
	
	public Material[] black_material1;
	public Material[] white_material1;
	
	public Material[] black_material2;
	public Material[] white_material2;

	public Transform camera_zoom;
	public Transform zoom_target;

	public Transform killer_pos;

	/// <summary>
	/// The local position given to the owner's object in Start, before enable_character moves it to
	/// a spawn slot.
	/// </summary>
	public Vector3 watting_pose;
	
//-----------------------moaasese-hidden--------------------
	[HideInInspector]
	public Server script_server;
	
	private soldier_positions script_positions;
	private network_management script_network;
	private player_health script_health;

	private float unlockDellayTime;
	
	// Use this for initialization
	void Start () {

		// Requires scene objects named soldier_positions and server. GameObject.Find returns null
		// otherwise, and the chained access throws.
		solierPositions = GameObject.Find("soldier_positions").transform;
		script_positions = solierPositions.GetComponent<soldier_positions>();

		server_obj=GameObject.Find("server").transform;
		script_server=server_obj.GetComponent<Server>();

		script_network=GetComponent<network_management>();
		script_health=Fps_Controller.GetComponent<player_health>();

		// Only the owning instance is moved to the waiting pose and gets the zoom camera in ADS
		// mode.
		if(networkView.isMine) {
			transform.localPosition=watting_pose;
			camera_zoom.gameObject.SetActive(true);
			camera_zoom.GetComponent<camera_ads>().ads_mode();
		}
	}

	public void enable_character() {

		// Group 1 and group 2 pick their own spawn array, indexed by pose_player. Any other group
		// value leaves the position unchanged.
		if(script_server.Group_player==1) {
			transform.localPosition=script_positions.soldierPositions_groupOne[script_server.pose_player].position;
			// Zeroing the controller's local offset puts it exactly at the parent's new spawn
			// position.
			Fps_Controller.localPosition=new Vector3(0,0,0);
		}
		else if(script_server.Group_player==2) {
			transform.localPosition=script_positions.soldierPositions_groupTwo[script_server.pose_player].position;
			Fps_Controller.localPosition=new Vector3(0,0,0);
		}

		// RPCMode.All also runs player_relife on this machine.
		script_network.networkView.RPC("player_relife",RPCMode.All);

		// Enabling first and then disabling input leaves MouseLook, CharacterMotor and
		// player_shoot enabled. Movement input, canControl and allow_shoot are off, so the player
		// can look around but not move or shoot until unlock_player.
		Fps_Controller.GetComponent<MouseLook>().enabled=true;
		Fps_Controller.GetComponent<CharacterMotor>().enabled=true;
		Fps_Controller.GetComponent<FPSInputController>().enabled=true;
		Fps_Controller.GetComponent<player_controller>().enabled=true;
		Fps_Controller.GetComponent<player_shoot>().enabled=true;
		
		Fps_Controller.GetComponent<player_shoot>().allow_shoot=false;
		Fps_Controller.GetComponent<FPSInputController>().enabled=false;
		Fps_Controller.GetComponent<player_controller>().enabled=false;
		Fps_Controller.GetComponent<CharacterMotor>().canControl=false;
		
		soldier_anim.GetComponent<player_anim>().lockMoment=true;
		
		soldier_anim.GetComponent<player_anim>().audio.Stop();
		
		Fps_Controller.GetComponent<player_shoot>().reset_shoot();
		
		first_person.gameObject.SetActive(true);
		// OthersBuffered keeps the RPC for clients who join later, so they also receive this spawn
		// position.
		script_network.networkView.RPC("first_pos",RPCMode.OthersBuffered,transform.localPosition);
	}
	
	/// <summary>
	/// Reverses the spawn lock by restoring canControl and allow_shoot and enabling every
	/// controller component and player_anim. Setting enabled on a component that is already on
	/// changes nothing.
	/// </summary>
	public void unlock_player() {
		Fps_Controller.GetComponent<CharacterMotor>().canControl=true;
		Fps_Controller.GetComponent<player_shoot>().allow_shoot=true;
		
		Fps_Controller.GetComponent<FPSInputController>().enabled=true;
		Fps_Controller.GetComponent<player_controller>().enabled=true;
		
		soldier_anim.GetComponent<player_anim>().enabled=true;
		 
		soldier_anim.GetComponent<player_anim>().lockMoment=false;
		
		soldier_anim.GetComponent<player_anim>().reset_cam_pos();
		
		Fps_Controller.GetComponent<MouseLook>().enabled=true;
		Fps_Controller.GetComponent<CharacterMotor>().enabled=true;
		Fps_Controller.GetComponent<FPSInputController>().enabled=true;
		Fps_Controller.GetComponent<player_controller>().enabled=true;
		Fps_Controller.GetComponent<player_shoot>().enabled=true;
	}
	
	/// <summary>
	/// Unlike lockPlayerMoment, this locks regardless of player_health.die.
	/// </summary>
	public void lock_player() {
		Fps_Controller.GetComponent<player_shoot>().allow_shoot=false;
		Fps_Controller.GetComponent<FPSInputController>().enabled=false;
		Fps_Controller.GetComponent<player_controller>().enabled=false;
		Fps_Controller.GetComponent<CharacterMotor>().canControl=false;
		soldier_anim.GetComponent<player_anim>().lockMoment=true;
		soldier_anim.GetComponent<player_anim>().reset_cam_pos();
	}

	/// <summary>
	/// Skipped while dead, so a dead player's component state is left as the death handling set it.
	/// </summary>
	public void lockPlayerMoment() {
		if(!script_health.die) {
			Fps_Controller.GetComponent<player_shoot>().allow_shoot=false;
			Fps_Controller.GetComponent<FPSInputController>().enabled=false;
			Fps_Controller.GetComponent<player_controller>().enabled=false;
			Fps_Controller.GetComponent<CharacterMotor>().canControl=false;
			soldier_anim.GetComponent<player_anim>().lockMoment=true;
			soldier_anim.GetComponent<player_anim>().reset_cam_pos();
		}
	}

	/// <summary>
	/// The die check keeps a dead player from regaining control through this path.
	/// </summary>
	public void unlockPlayerMoment() {
		if(!script_health.die) {
			Fps_Controller.GetComponent<player_shoot>().allow_shoot=true;
			Fps_Controller.GetComponent<FPSInputController>().enabled=true;
			Fps_Controller.GetComponent<player_controller>().enabled=true;
			Fps_Controller.GetComponent<CharacterMotor>().canControl=true;
			soldier_anim.GetComponent<player_anim>().lockMoment=false;
			soldier_anim.GetComponent<player_anim>().reset_cam_pos();
		}
	}

	/// <summary>
	/// Group 1 puts rigidbodies on layer 11, the controller on layer 15 and uses the black
	/// textures. Every other group, 0 included, uses 12, 16 and the white textures.
	/// </summary>
	public void set_layers(int group) {	
		Rigidbody[] oBodyRgb_list = third_person.GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody oBodyRgb in oBodyRgb_list) {
			// All assignments happen inside the loop, so if third_person has no child rigidbodies,
			// no layer or texture changes at all.
			if(group==1)	{
				oBodyRgb.gameObject.layer=11;
				Fps_Controller.gameObject.layer=15;
				
				if(networkView.isMine) {
					First_personMesh.materials[0].mainTexture = black_textureBody;
					Third_personMesh.materials[0].mainTexture = black_texturehead;
					Third_personMesh.materials[1].mainTexture = black_textureBody;
				}
				else {
					Third_personMesh.materials[0].mainTexture = black_texturehead;
					Third_personMesh.materials[1].mainTexture = black_textureBody;
				}		
			}
			else {
				oBodyRgb.gameObject.layer=12;
				Fps_Controller.gameObject.layer=16;
				if(networkView.isMine) {
					First_personMesh.materials[0].mainTexture = white_textureBody;
					Third_personMesh.materials[0].mainTexture = white_texturehead;
					Third_personMesh.materials[1].mainTexture = white_textureBody;
					
				}
				else {
					Third_personMesh.materials[0].mainTexture = white_texturehead;
					Third_personMesh.materials[1].mainTexture = white_textureBody;
				}		
			}
		}
		
		// Group 0 skips the registry update. FindIndex matches this object's viewID and returns -1
		// when the player is not listed.
		if(group!=0) {
			//----------img-scaner----------
			int tmp_total_imgScanerIndex=script_server.players_toalInfo.FindIndex(item => item.playerView==networkView.viewID);
			
			if(tmp_total_imgScanerIndex!=-1) {
				script_server.players_toalInfo[tmp_total_imgScanerIndex].playerGroup=group;
			}
			//--------------------
		}
	}

	/// <summary>
	/// Same layering as set_layers. It then clears die before calling self_damage(100), so the call
	/// runs with the player marked alive.
	/// </summary>
	public void set_layers_die(int group) {
		Rigidbody[] oBodyRgb_list = third_person.GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody oBodyRgb in oBodyRgb_list) {
			if(group==1)	{
				oBodyRgb.gameObject.layer=11;
				Fps_Controller.gameObject.layer=15;
				
				if(networkView.isMine) {
					First_personMesh.materials[0].mainTexture = black_textureBody;
					Third_personMesh.materials[0].mainTexture = black_texturehead;
					Third_personMesh.materials[1].mainTexture = black_textureBody;
				}
				else {
					Third_personMesh.materials[0].mainTexture = black_texturehead;
					Third_personMesh.materials[1].mainTexture = black_textureBody;
				}		
			}
			else {
				oBodyRgb.gameObject.layer=12;
				Fps_Controller.gameObject.layer=16;
				if(networkView.isMine) {
					First_personMesh.materials[0].mainTexture = white_textureBody;
					Third_personMesh.materials[0].mainTexture = white_texturehead;
					Third_personMesh.materials[1].mainTexture = white_textureBody;					
				}
				else {
					Third_personMesh.materials[0].mainTexture = white_texturehead;
					Third_personMesh.materials[1].mainTexture = white_textureBody;
				}		
			}
		}
		
		script_health.die=false;
		script_health.self_damage(100);
		
		if(group!=0) {
			//----------img-scaner----------
			int tmp_total_imgScanerIndex=script_server.players_toalInfo.FindIndex(item => item.playerView==networkView.viewID);
			
			if(tmp_total_imgScanerIndex!=-1) {
				script_server.players_toalInfo[tmp_total_imgScanerIndex].playerGroup=group;
			}
			//--------------------
		}
	}
	
	/// <summary>
	/// Performs the same steps as set_layers.
	/// </summary>
	public void set_layer_again(int group) {
		Rigidbody[] oBodyRgb_list = third_person.GetComponentsInChildren<Rigidbody>();
		
		foreach(Rigidbody oBodyRgb in oBodyRgb_list) {
			if(group==1)	{
				oBodyRgb.gameObject.layer=11;
				Fps_Controller.gameObject.layer=15;
				
				if(networkView.isMine) {
					First_personMesh.materials[0].mainTexture = black_textureBody;
					Third_personMesh.materials[0].mainTexture = black_texturehead;
					Third_personMesh.materials[1].mainTexture = black_textureBody;
				}
				else {
					Third_personMesh.materials[0].mainTexture = black_texturehead;
					Third_personMesh.materials[1].mainTexture = black_textureBody;
				}		
			}
			else {
				oBodyRgb.gameObject.layer=12;
				Fps_Controller.gameObject.layer=16;
				if(networkView.isMine)	{
					First_personMesh.materials[0].mainTexture = white_textureBody;
					Third_personMesh.materials[0].mainTexture = white_texturehead;
					Third_personMesh.materials[1].mainTexture = white_textureBody;
				}
				else {
					Third_personMesh.materials[0].mainTexture = white_texturehead;
					Third_personMesh.materials[1].mainTexture = white_textureBody;
				}		
			}
		}
		
		if(group!=0) {
			//----------img-scaner----------
			int tmp_total_imgScanerIndex=script_server.players_toalInfo.FindIndex(item => item.playerView==networkView.viewID);
			
			if(tmp_total_imgScanerIndex!=-1) {
				script_server.players_toalInfo[tmp_total_imgScanerIndex].playerGroup=group;
			}
			//--------------------
		} 
	}
	
	public void ads_mode() 
	{
		camera_zoom.gameObject.SetActive(true);
		camera_zoom.GetComponent<camera_ads>().ads_mode();	
	}
	
	/// <summary>
	/// Only task 0 is handled. The zero check stops repeated calls from starting a second countdown
	/// while one is pending.
	/// </summary>
	public void server_tasks(int task) {
		if(task==0 && unlockDellayTime==0) {
			unlockDellayTime=unlockDellayAmount;
			StartCoroutine(unlock_dellay());
		}
	}
	
	/// <summary>
	/// Counts the delay down per frame. At 60 fps, 0.1 seconds lasts about 6 frames.
	/// </summary>
	IEnumerator unlock_dellay() {		
		while(unlockDellayTime>0) {
			unlockDellayTime-=Time.deltaTime;
			yield return null;
		}
		// Reset to exactly 0 so the next server_tasks(0) passes its guard.
		unlockDellayTime=0;
		StopCoroutine("unlock_dellay");
		unlock_player();
	}
}
