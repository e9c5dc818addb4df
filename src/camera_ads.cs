/*
 * Drives a player's camera after death or in advert mode by moving cam_zoom between the points in
 * ads_positions on a timer. The ads_dellay coroutine, run through ads_task, counts count_dellay
 * down. When it expires, the camera either follows the killer for five seconds, with SmoothFollow
 * sized from the killer's cameraZoom, or moves on to the next position; next_ads and back_ads step
 * through positions by hand. change_pose, die_mode and Update all reset count_dellay. Tapping a
 * "touch_plane" collider picks an advert index for OpenUrl and raises the server's ask prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class camera_ads : MonoBehaviour {
	
	public Transform soldier;
	public Transform firstPerson;
	public Transform killer_pos;
	public Transform cam_zoom;
	public Transform zoom_target;
	public Transform killer_zoom_target;
	public Transform ads_positions;
	public Vector3 first_pos;
	public LayerMask maskLayer;
	
	bool follow_killer;
	[HideInInspector]
	public bool stop_ads;
	[HideInInspector]
	public bool next_ads;
	[HideInInspector]
	public bool back_ads;
	[HideInInspector]
	public Task ads_task;
	public int ads_num;

	bool find_positions;
	[HideInInspector]
	public ads_positions script_ads;
	public JoystickEvent script_joystick;
	Server script_server;
	Menu_Details script_tablighat;
	int adver_num;
	[Serializable]
	public class ads_class{
		public float amount_dellay=3;
	}

	public float amount_dellay=5, count_dellay=5;
	public List<ads_class> ads_detail=new List<ads_class>();
	public bool killer_show;
	public bool check=true;

	void Awake(){
		// Creating and stopping a Task here means ads_task exists before die_mode or ads_mode read
		// its Running flag.
		ads_task = new Task(ads_dellay(), true);
		ads_task.Stop();
	}

	void Start () { 
		// Only the locally owned soldier's camera is renamed.
		if(soldier.networkView.isMine){
			name="cam_ads";
		}
		script_tablighat=GameObject.Find("menu_details").GetComponent<Menu_Details>();
		script_server=GameObject.Find("server").GetComponent<Server>();
	}
	
	void Update () {
		// touch 0 is read only while a touch exists.
		if(check && Input.touchCount>0){
			// A tap counts only when its touch ends while neither the server menu nor the ask
			// prompt is open, and either no help message shows or Group_player is 0.
			if(Input.GetTouch(0).phase==TouchPhase.Ended && !script_server.show_menu && !script_server.show_ask){
				if(!script_server.show_helpMessage || script_server.Group_player==0){
					RaycastHit hit;
			    	Ray ray = camera.ScreenPointToRay(Input.GetTouch(0).position);
			    	if (Physics.Raycast(ray, out hit, Mathf.Infinity, maskLayer)){
			        	if(hit.collider.tag=="touch_plane"){
			        		// Collider names must be integers: a plane named "3" gives adver_num
			        		// 2, the index OpenUrl reads, and a non-numeric name makes
			        		// Convert.ToInt32 throw. Clearing check blocks further taps while the
			        		// prompt is up.
			        		check=false;
							adver_num=Convert.ToInt32(hit.collider.name)-1;
							script_server.script_ads=GetComponent<camera_ads>();
							script_server.show_ask=true;
						}
					}
				}
			}
		}
		
		// Taps are re-armed once the prompt has closed and a new touch begins.
		if(!check && !script_server.show_ask && Input.touchCount>0){
			if(Input.GetTouch(0).phase==TouchPhase.Began){
				check=true;
			}
		}
		
		if (follow_killer){
			if(!killer_pos){
				follow_killer=false;
				// When the killer object is gone, the delay is cut to this frame so the coroutine moves on.
				count_dellay=Time.deltaTime;
			}else{
				// The follow distance copies the killer's cameraZoom.nearDis each frame, so the
				// camera pulls in when its rays hit geometry.
				GetComponent<SmoothFollow>().distance=killer_pos.GetComponent<cameraZoom>().nearDis;
			}
		}
	}
	
	public void die_mode(){
		// Finds ads_positions and the server once. The camera is then placed 3.7 units above
		// firstPerson, pitched 90 degrees to look down, and the coroutine waits ten seconds before
		// it acts.
		if(!find_positions){
			find_positions=true;
			ads_positions=GameObject.Find("ads_positions").transform;
			script_ads=ads_positions.GetComponent<ads_positions>();
			script_server=GameObject.Find("server").GetComponent<Server>();
		}
		script_server.show_menu=false;
		script_joystick.disable_joystick();
		cam_zoom.transform.parent=firstPerson;
		GetComponent<SmoothFollow>().enabled=false;
		cam_zoom.GetComponent<MouseLook>().enabled=false;
		transform.localPosition=new Vector3(0,0,0);
		cam_zoom.transform.localPosition=new Vector3(0,3.7f,0);
		cam_zoom.transform.localEulerAngles=new Vector3(90,0,0);
		count_dellay=10;

		stop_ads=false;

		// A new coroutine starts only when ads_task is not running, so a second countdown is not
		// stacked on a live one.
		if(ads_task.Running == false){
			ads_task = new Task(ads_dellay());
		}else{
			if(!ads_task.Paused){
		    	ads_task.Unpause();
			}
		}
		
		script_server.server_mode=Server.server_modes.advertisment;
		if(!script_server.show_menu && !script_server.show_result){
			script_server.next_btn.enable=true;
			script_server.menu_btn.enable=true;
		}

	}
	
	public void ads_mode(){
		if(!find_positions){
			find_positions=true;
			ads_positions=GameObject.Find("ads_positions").transform;
			script_ads=ads_positions.GetComponent<ads_positions>();
			script_server=GameObject.Find("server").GetComponent<Server>();
		}
		script_server.show_menu=false;
		// A player with Group_player 0 keeps the joystick in advert mode.
		if(script_server.Group_player!=0){
			script_joystick.disable_joystick();
		}
		cam_zoom.transform.parent=ads_positions;
		GetComponent<SmoothFollow>().enabled=false;
		cam_zoom.GetComponent<MouseLook>().enabled=false;

		// Shows the position at the current ads_num, which also reloads count_dellay from
		// ads_times.
		change_pose(script_ads.ads_pos[ads_num]);
		
		if(ads_task.Running == false) {
			ads_task = new Task(ads_dellay());
		}

		script_server.server_mode=Server.server_modes.advertisment;
		if(!script_server.show_menu && !script_server.show_result){
			script_server.next_btn.enable=true;
			script_server.menu_btn.enable=true;
		}

	}

	/// <summary>
	/// Loops while count_dellay is positive, subtracting one frame's time on each pass. It yields
	/// only when nothing happens, so after a switch the next pass runs in the same frame. A zero in
	/// ads_times, or expiry while stop_ads is set and no step is pending, ends the loop and the
	/// coroutine.
	/// </summary>
	IEnumerator ads_dellay(){
		while(count_dellay>0){
			count_dellay-=Time.deltaTime;
			if(count_dellay<=0 && !stop_ads){
				if(script_server.server_mode==Server.server_modes.advertisment || script_server.Group_player==0){
					// On an expiry with killer_show set and the killer still present, the camera
					// follows the killer for five seconds instead of advancing. killer_show is
					// cleared, so this happens once each time it is set.
					if(killer_show && killer_pos!=null){
						follow_killer=true;
						killer_show=false;
						script_server.show_menu=false;
						script_joystick.disable_joystick();
						transform.localEulerAngles=new Vector3(0,0,0);
						killer_pos.GetComponent<cameraZoom>().enabled=true;
						GetComponent<SmoothFollow>().target=killer_pos;
						GetComponent<SmoothFollow>().enabled=true;
						cam_zoom.GetComponent<MouseLook>().enabled=false;
						transform.localPosition=new Vector3(0,0,0);
						cam_zoom.transform.localPosition=new Vector3(0,0,0);
						cam_zoom.transform.localEulerAngles=new Vector3(0,0,0);
						count_dellay=5;
						if(!script_server.show_menu && !script_server.show_result){
							script_server.next_btn.enable=true;
							script_server.menu_btn.enable=true;
						}
					}else{
						if(follow_killer){
							follow_killer=false;
							if(killer_pos){
								killer_pos.GetComponent<cameraZoom>().enabled=false;
							}
						}
						// The index wraps: with three positions, ads_num 2 becomes 0.
						if((ads_num+1)<script_ads.ads_pos.Length){
							ads_num+=1;
						}else{
							ads_num=0;
						}
						count_dellay=script_ads.ads_times[ads_num];
						change_pose(script_ads.ads_pos[ads_num]);
					}
				}else{
					// Outside advert mode, with a non-zero Group_player, the timer restarts on the
					// same position without advancing.
					count_dellay=script_ads.ads_times[ads_num];
					change_pose(script_ads.ads_pos[ads_num]);
				}
			}else if(next_ads){
				next_ads=false;
				if((ads_num+1)<script_ads.ads_pos.Length){
					ads_num+=1;
				}else{
					ads_num=0;
				}
				count_dellay=script_ads.ads_times[ads_num];
				change_pose(script_ads.ads_pos[ads_num]);
			}else if(back_ads){
				back_ads=false;
				// Stepping back from 0 wraps to the last position.
				if((ads_num-1)>=0){
					ads_num--;
				}else{
					ads_num=script_ads.ads_pos.Length-1;
				}
				count_dellay=script_ads.ads_times[ads_num];
				change_pose(script_ads.ads_pos[ads_num]);
			}else{
				yield return null;
			}
		}
	}

	public void change_pose(Transform pos){
		GetComponent<SmoothFollow>().enabled=false;
		cam_zoom.GetComponent<MouseLook>().enabled=false;
		// cam_zoom takes pos's local position and rotation under ads_positions, so the pose
		// matches only if pos sits directly under ads_positions. script_ads must already be set,
		// because count_dellay is reloaded from ads_times at the same index.
		cam_zoom.transform.parent=ads_positions;
		cam_zoom.transform.localPosition=new Vector3(0,0,0);
		transform.localPosition=new Vector3(0,0,0);
		transform.localEulerAngles=new Vector3(0,0,0);
		cam_zoom.transform.localPosition=pos.localPosition;
		cam_zoom.transform.localRotation=pos.localRotation;
		stop_ads=false;
		if(script_server.server_mode==Server.server_modes.advertisment || script_server.Group_player==0){
			if(!script_server.show_menu && !script_server.show_result){
				script_server.next_btn.enable=true;
				script_server.menu_btn.enable=true;
			}
		}
		count_dellay=script_ads.ads_times[ads_num];
	}
	
	void OnApplicationPause(bool pauseStatus) {
        if (!pauseStatus) {
        	// Resuming the app re-arms taps even if no new touch has begun.
        	check=true;
        }
    }
    public void OpenUrl(){
		// adver_num comes from the last tapped plane and indexes Menu_Details.advers_pics.
		Application.OpenURL(script_tablighat.advers_pics[adver_num].url);
   }
}
