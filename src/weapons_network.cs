/*
 * Mirrors a player's current weapon and firing effects across the network. On the owning instance,
 * Update watches player_shoot.weapon_num and broadcasts changes through change_weapon_alert.
 * Remote copies read a firing signal from cube_follower's local scale and play the knife or
 * grenade animations for weapons 12 and 13. While firing, they pulse the muzzle flash through
 * shoot_dellay and loop the shot sound. When firing stops, stop_dellay silences the sound 0.2
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class weapons_network : MonoBehaviour {

	public Transform Fps_Controller;
	public Transform cube_follower;

	/// <summary>
	/// Per-weapon settings, indexed by weapon_num in parallel with weapons and weapons_muzzle.
	/// </summary>
	[System.Serializable]
	public class weapons_class {
		public bool snipe;
		public bool automatic=true;
		public bool knife;
		public float damage=1;
		public float shoot_dellay_amount=0.2f;
		public float muzzle_dellay_amount=0.2f;
		public AudioClip shoot_sound;
	}

	public weapons_class[] weapon_details;

	public	GameObject[] weapons;
	public	GameObject[] weapons_muzzle;
	public	Vector3[] weapons_shotPose;
	
	public	int weapon_num;
	[HideInInspector]
	public	bool shoot_start;

	public	Transform shoot_pos;
	
	public	player_shoot script_shoot;
	public	anim_control script_anim_control;

	/// <summary>
	/// Gate that lets only one shoot_dellay run at a time. It is cleared when one starts and set
	/// again when it ends.
	/// </summary>
	public bool next_shoot=true;

	private pool_manager script_pool;
	private Server script_server;

	private float dellay_shoot;
	private float muzzle_dellay;
	/// <summary>
	/// Last z scale seen on cube_follower, so the signal reacts only when the value changes.
	/// </summary>
	private float con_scale_z;

	/// <summary>
	/// -2 means no audio stop is scheduled.
	/// </summary>
	private float stop_timer=-2;
	private float stop_timerAmount=0.2f;

	private Transform pool_manager;
	// Use this for initialization
	void Start () {
		// Remote copies show the current weapon. The owner hides all of these models, and its
		// script_shoot must come from the Inspector because Start fetches it only for remote
		// copies.
		if(!networkView.isMine) {
			pool_manager=GameObject.Find("pool_manager").transform;
			script_pool=pool_manager.GetComponent<pool_manager>();	
			script_shoot=Fps_Controller.GetComponent<player_shoot>();
			script_server=GameObject.Find("server").GetComponent<Server>();
			weapons[weapon_num].SetActive(true);
			weapons_muzzle[weapon_num].SetActive(false);
			next_shoot=true;
		}
		else {
			script_server=GameObject.Find("server").GetComponent<Server>();
			
			for(int i=0; i<weapons.Length; i++) {
				weapons[i].SetActive(false);
				weapons_muzzle[i].SetActive(false);
			}
		}
	}

	void Update() {
		// AllBuffered replays the change to clients who join later.
		if(networkView.isMine && weapon_num != script_shoot.weapon_num) 
		{
			weapon_num = script_shoot.weapon_num;
			networkView.RPC ("change_weapon_alert", RPCMode.AllBuffered, weapon_num);

		}
		
		if(!networkView.isMine) {
			
			if(cube_follower) {
				if(con_scale_z!=cube_follower.localScale.z) {
					con_scale_z=cube_follower.localScale.z;
					// z of 1.002 starts firing and 1.001 stops it. x of 1.002 selects the sit_
					// animation variants.
					if(con_scale_z==1.002f) {
						shoot_start=true;
						if(weapon_num==13) {
							if(cube_follower.localScale.x==1.002f) {
								script_anim_control.grenade_anim("sit_drop_grenade",0.2f,1.0f);
							}
							else {
								script_anim_control.grenade_anim("stand_drop_grenade",0.2f,1.0f);
							}
						}
						if(weapon_num==12) {
							if(cube_follower.localScale.x==1.002f) {
								script_anim_control.knife_anim("sit_knife",0.02f,3);
							}
							else {
								script_anim_control.knife_anim("stand_knife",0.02f,3);
							}
						}
					}
					else if(con_scale_z==1.001f) {
						shoot_start=false;
						if(weapon_num==12) {
							if(cube_follower.localScale.x==1.002f) {
								script_anim_control.stop_knife("sit_knife");
							}
							else {
								script_anim_control.stop_knife("stand_knife");
							}
						}
					}
				}
			}
			//----------pishfarz-avali---------------
			if(shoot_start) {
				// Activating the flash and starting the countdown happen together, once per shot
				// interval.
				if(next_shoot==true) {
					next_shoot=false;
					
					dellay_shoot=weapon_details[weapon_num].shoot_dellay_amount;
					muzzle_dellay=weapon_details[weapon_num].muzzle_dellay_amount;
					
					weapons_muzzle[weapon_num].SetActive(true);
					StartCoroutine(shoot_dellay());
				}
				// The sound restarts only after the previous clip ends. Weapon 12 plays at half
				// volume and is audible to 10 units, against 130 for the others.
				if(!Fps_Controller.GetComponent<AudioSource>().isPlaying) {
					Fps_Controller.GetComponent<AudioSource>().clip=weapon_details[weapon_num].shoot_sound;
					if(weapon_num==12) {
						Fps_Controller.GetComponent<AudioSource>().maxDistance=10;
						Fps_Controller.GetComponent<AudioSource>().volume=0.5f;
					}
					else {
						Fps_Controller.GetComponent<AudioSource>().maxDistance=130;
						Fps_Controller.GetComponent<AudioSource>().volume=1;
					}
					Fps_Controller.GetComponent<AudioSource>().Play();
				}
			}
			else if(Fps_Controller.GetComponent<AudioSource>().isPlaying && stop_timer==-2) {
				// Scheduled once per stop, because the -2 check blocks a second coroutine.
				stop_timer=stop_timerAmount;
				StartCoroutine(stop_dellay());
			}
		}
	}

	/// <summary>
	/// Counts both timers down each frame. With shoot_dellay_amount 0.2 and muzzle_dellay_amount
	/// 0.05, the flash shows for about 0.05 seconds and the next shot comes after 0.2.
	/// </summary>
	IEnumerator shoot_dellay() {
		
		while(dellay_shoot>0) {
			dellay_shoot-=Time.deltaTime;
			muzzle_dellay-=Time.deltaTime;
			if(muzzle_dellay<0) {
				weapons_muzzle[weapon_num].SetActive(false);
			}

			yield return null;
		}
		// If firing has stopped, the flash is hidden even when its own timer had not run out.
		if(!shoot_start) {
			weapons_muzzle[weapon_num].SetActive(false);
		}
		StopCoroutine("shoot_dellay");
		next_shoot=true;
	}

	IEnumerator stop_dellay() {
		
		while(stop_timer>0) {
			stop_timer-=Time.deltaTime;
			yield return null;
		}		
		// Resetting to -2 lets the next stop be scheduled.
		Fps_Controller.GetComponent<AudioSource>().Stop();
		stop_timer=-2;
	}

	[RPC]
	public void change_weapon_alert(int weapon_number) {

		// Out-of-range indices are ignored, so a bad RPC value cannot index past either array.
		if(weapon_number<0 || weapon_number>=weapons.Length || weapon_number>=weapons_muzzle.Length) {
			return;
		}

		if(!networkView.isMine) {
			//network weapon disabled
			weapons[weapon_num].SetActive(false);
			
			//network weapon enabled
			weapons[weapon_number].SetActive(true); 
			weapons_muzzle[weapon_number].SetActive(false); 
		}
		
		// The owner hides script_shoot.last_weapon and moves the new model, its children and
		// grandchildren to layer 10. Objects nested deeper keep their layer.
		if(networkView.isMine) {
			//Real player disabled
			weapons[script_shoot.last_weapon].SetActive(false);
			
			//Real player enabled
			weapons[weapon_number].SetActive(true);
			weapons_muzzle[weapon_number].SetActive(false);
			weapons[weapon_number].layer = 10;
			foreach(Transform g_childs in weapons[weapon_number].transform)	{
				g_childs.gameObject.layer = 10;
				foreach(Transform g_childs2 in g_childs) {
					g_childs2.gameObject.layer = 10;
				}
			}
		}
		weapon_num=weapon_number;

		// Reparenting shoot_pos makes it follow the active model, placed 0.15 units along the
		// model's local z axis.
		shoot_pos.transform.parent=weapons[weapon_number].transform;

		//Default
		shoot_pos.transform.localPosition= new Vector3(0,0,0.15f);
		shoot_pos.transform.localEulerAngles= new Vector3(0,0,0);
		//---------------------
	}

	/// <summary>
	/// Forwards to grenade2.drop on weapons[13].
	/// </summary>
	[RPC]
	public void grenade() {
		weapons[13].GetComponent<grenade2>().drop();
	}
}
