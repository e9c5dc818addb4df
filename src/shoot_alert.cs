/*
 * Draws on-screen direction markers for incoming shots and nearby grenades, plus a fading
 * full-screen splash and camera shake when a shot lands. addShootIndicator and addGrenadeIndicator
 * fill small fixed-size slot lists and start one per-slot coroutine. Each frame, that coroutine
 * turns the slot's world target into a rotation angle. OnGUI reads the angle and alpha of every
 * slot and draws a rotated marker. Shot markers fade out on their own. Grenade markers stay until
 * removeGrenadeIndicator zeroes their alpha. Only the copy whose network view belongs to the local
 * player stays enabled and draws.
 */
using UnityEngine;
using System.Collections;

public class shoot_alert : MonoBehaviour {
	public Texture2D shootIndicator;
	public Texture2D grenadeIndicator;
	/// <summary>
	/// Only the first element is drawn, as the splash image.
	/// </summary>
	public Texture2D[] splashes;
	/// <summary>
	/// Index of the next shot slot to fill or overwrite; it wraps to 0 at indicator_numbers.
	/// </summary>
	public int indicator_num = 0;
	public int grendeIndicator_num = 0;
	public Camera cam;
	public Transform solider;
	private float rotate_angle = 0;
	/// <summary>
	/// Above zero only while splashBloodAlpha is fading it; addShootIndicator uses this to decide
	/// whether that coroutine must be started.
	/// </summary>
	private float splash_alpha = 0;
	/// <summary>
	/// Grows by one per shot until it holds indicator_numbers slots; later shots overwrite slots in
	/// rotation.
	/// </summary>
	public System.Collections.Generic.List<shoot_alerts> shoot_indicators = new System.Collections.Generic.List<shoot_alerts>();
	public System.Collections.Generic.List<grenade_alerts> grenade_indicators = new System.Collections.Generic.List<grenade_alerts>();
	/// <summary>
	/// One shot marker slot: run is true while its fade coroutine is alive, and alpha falls from 1
	/// to 0 over about 5 seconds.
	/// </summary>
	[System.Serializable]
	public class shoot_alerts {
		public Vector3 target;
		public float angle_indicator;
		public bool run;
		public float alpha = 1;
	}
	/// <summary>
	/// One grenade marker slot; viewID ties it to a grenade so removeGrenadeIndicator can find it,
	/// and alpha stays at 1 until that removal sets it to 0.
	/// </summary>
	[System.Serializable]
	public class grenade_alerts {
		public Transform target;
		public float angle_indicator;
		public bool run;
		public NetworkViewID viewID;
		public float alpha = 1;
	}
	public int indicator_numbers = 4;
	public int grenadeIndicator_numbers = 4;
	public int font_size = 20;
	public Vector3 def_rot = new Vector3 (0, 0, 0);
	Quaternion originRotation;
	public float shakeAmount = 2;
	public float shake_time = 1;
	public float shake_timeAmount=1;
	public MouseLook script_mouseLook;
	public MouseLook script_mouseLookY;
	/// <summary>
	/// Remote copies of this player are disabled so that only the owner runs OnGUI and the
	/// coroutines.
	/// </summary>
	void Start(){
		if(!networkView.isMine){
			this.enabled=false;
		}
	}
	/// <summary>
	/// Virtual 1024x768 layout that OnGUI scales to the real screen size.
	/// </summary>
	float X = 1024;
	float Y = 768;
	void OnGUI(){
		// Lower depth draws on top, so markers render above GUI with higher depth.
		GUI.depth = -10;
		if(networkView.isMine&&solider.gameObject.active){
		// Scales every rect below from the 1024x768 layout to the screen; on a 2048x1536 screen
		// each rect is drawn twice as large.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1f*Screen.width/X, 1f*Screen.height/Y, 1)); 
		Vector2 cen=new Vector2(Screen.width/2,Screen.height/2);
				GUI.skin.label.fontSize=font_size;
				GUI.skin.label.alignment=TextAnchor.MiddleCenter;
				GUI.skin.label.normal.background=shootIndicator;
				// Each marker is drawn at the top centre and then swung around the screen centre
				// by its angle, so the marker points toward the threat.
				for(int i=0;i<shoot_indicators.Count;i++){
					GUI.color=new Color(1,1,1,shoot_indicators[i].alpha);
					GUIUtility.RotateAroundPivot(shoot_indicators[i].angle_indicator,cen);
					GUI.Label(new Rect(X/2-100,Y/2-250,200,120),"");
					rotate_angle=shoot_indicators[i].angle_indicator;
					// Undoes the rotation so that the next marker and the splash start from an
					// unrotated GUI matrix; an unbalanced pair would rotate everything drawn
					// afterwards.
					GUIUtility.RotateAroundPivot(-rotate_angle,cen);
					GUI.color=new Color(1,1,1,1);
				}
				GUI.skin.label.normal.background=grenadeIndicator;
				for(int i=0;i<grenade_indicators.Count;i++){
					GUI.color=new Color(1,1,1,grenade_indicators[i].alpha);
					GUIUtility.RotateAroundPivot(grenade_indicators[i].angle_indicator,cen);
					GUI.Label(new Rect(X/2-30,Y/2-250,60,80),"");
					rotate_angle=grenade_indicators[i].angle_indicator;
					GUIUtility.RotateAroundPivot(-rotate_angle,cen);
					GUI.color=new Color(1,1,1,1);
				}
				// The splash is stretched over the whole virtual screen with the fading alpha.
				if(splash_alpha>0){
					GUI.color=new Color(1,1,1,splash_alpha);
					GUI.skin.label.normal.background=splashes[0];
					GUI.Label(new Rect(0,0,X,Y),"");
				}
				GUI.color=new Color(1,1,1,1);
				// Clears the shared label background so that other GUI labels do not inherit the
				// splash texture.
				GUI.skin.label.normal.background=null;
			}
	}
	/// <summary>
	/// Uses the slot list as a ring buffer: with the default of 4, shots 1 to 4 append slots 0 to
	/// 3, the counter wraps to 0, and shot 5 reuses slot 0 with the new target.
	/// </summary>
	public void addShootIndicator(Vector3 target_pos){
			if(shoot_indicators.Count<indicator_numbers){
				shoot_alerts s=new shoot_alerts();
				shoot_indicators.Add(s);
				shoot_indicators[shoot_indicators.Count-1].target=target_pos;
				// While the list is still growing, indicator_num always equals the index of the
				// slot just appended, because both start at 0 and advance together.
				call_IEs(indicator_num);
				indicator_num++;
				if(indicator_num>=indicator_numbers)indicator_num=0;
			}else{
				shoot_indicators[indicator_num].target=target_pos;
				call_IEs(indicator_num);
				indicator_num++;
				if(indicator_num>=indicator_numbers)indicator_num=0;
			}
			// If no splash is fading, the coroutine is restarted. If one is running, the values
			// are only reset so that it keeps going with a full alpha of 2 and a fresh shake time.
			if(splash_alpha<=0){
				splash_alpha=0;
				StopCoroutine("splashBloodAlpha");
				splash_alpha=2;
				shake_time=shake_timeAmount;
				originRotation=cam.transform.rotation;
				StartCoroutine("splashBloodAlpha");
			}else{
				splash_alpha=2;
				shake_time=shake_timeAmount;
				originRotation=cam.transform.rotation;
			}
	}
	/// <summary>
	/// Same ring-buffer filling as addShootIndicator, using its own counter and capacity, and also
	/// storing the grenade's network ID.
	/// </summary>
	public void addGrenadeIndicator(Transform target,NetworkViewID viewID){
		if(grenade_indicators.Count<grenadeIndicator_numbers){
			grenade_alerts s=new grenade_alerts();
			grenade_indicators.Add(s);
			grenade_indicators[grenade_indicators.Count-1].target=target;
			grenade_indicators[grenade_indicators.Count-1].viewID=viewID;
			call_IEs2(grendeIndicator_num);
			grendeIndicator_num++;
			if(grendeIndicator_num>=grenadeIndicator_numbers)grendeIndicator_num=0;
		}else{
			grenade_indicators[grendeIndicator_num].target=target;
			grenade_indicators[grendeIndicator_num].viewID=viewID;
			call_IEs2(grendeIndicator_num);
			grendeIndicator_num++;
			if(grendeIndicator_num>=grenadeIndicator_numbers)grendeIndicator_num=0;
		}
	}
	/// <summary>
	/// Setting alpha to 0 ends that slot's coroutine on its next frame. Swapping the ID for this
	/// object's own ID stops later lookups for the grenade from matching the slot.
	/// </summary>
	public void removeGrenadeIndicator(NetworkViewID viewID){
		int index=grenade_indicators.FindIndex(item=>item.viewID==viewID);
		if(index!=-1){
			grenade_indicators[index].alpha=0;
			grenade_indicators[index].viewID=this.networkView.viewID;
		}
	}
	/// <summary>
	/// Resetting alpha to 1 restarts the fade of a reused slot. A new coroutine starts only if none
	/// is running, because the live one rereads the slot's target every frame.
	/// </summary>
	void call_IEs(int num){
		shoot_indicators[num].alpha=1;
		if(!shoot_indicators[num].run){
			shoot_indicators[num].run=true;
			// The coroutine name is built from the slot, so slot 0 runs indicator_alpha1 up to
			// slot 3 running indicator_alpha4; four such coroutines are defined.
			StartCoroutine("indicator_alpha"+(num+1).ToString(),num);
		}
	}
	void call_IEs2(int num){
		grenade_indicators[num].alpha=1;
		if(!grenade_indicators[num].run){
			grenade_indicators[num].run=true;
			StartCoroutine("grenadeIndicator_alpha"+(num+1).ToString(),num);
		}
	}
	/// <summary>
	/// Each frame it projects the slot's target to the screen, recomputes the marker angle, and
	/// fades alpha by 0.2 per second, so a full marker lasts about 5 seconds.
	/// </summary>
	IEnumerator indicator_alpha1(int num){
		while(shoot_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (shoot_indicators[num].target);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =shoot_indicators[num].target - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			// A target less than 90 degrees from the camera's forward axis uses tarAngle2, and one
			// farther than 90 degrees uses the negated tarAngle; exactly 90 degrees keeps the
			// previous angle.
			if(angle<90){
				shoot_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				shoot_indicators[num].angle_indicator=-tarAngle;
			}
			shoot_indicators[num].alpha -=Time.deltaTime*0.2f;
			yield return 0;
		}
		// Clearing run lets call_IEs start a fresh coroutine the next time this slot is used.
		shoot_indicators[num].run=false;
		StopCoroutine("indicator_alpha1");
	}
	IEnumerator indicator_alpha2(int num){
		while(shoot_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (shoot_indicators[num].target);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =shoot_indicators[num].target - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			if(angle<90){
				shoot_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				shoot_indicators[num].angle_indicator=-tarAngle;
			}
			shoot_indicators[num].alpha -=Time.deltaTime*0.2f;
			yield return 0;
		}
		shoot_indicators[num].run=false;
		StopCoroutine("indicator_alpha2");
	}
	IEnumerator indicator_alpha3(int num){
		while(shoot_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (shoot_indicators[num].target);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =shoot_indicators[num].target - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			if(angle<90){
				shoot_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				shoot_indicators[num].angle_indicator=-tarAngle;
			}
			shoot_indicators[num].alpha -=Time.deltaTime*0.2f;
			yield return 0;
		}
		shoot_indicators[num].run=false;
		StopCoroutine("indicator_alpha3");
	}
	IEnumerator indicator_alpha4(int num){
		while(shoot_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (shoot_indicators[num].target);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =shoot_indicators[num].target - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			if(angle<90){
				shoot_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				shoot_indicators[num].angle_indicator=-tarAngle;
			}
			shoot_indicators[num].alpha -=Time.deltaTime*0.2f;
			yield return 0;
		}
		shoot_indicators[num].run=false;
		StopCoroutine("indicator_alpha4");
	}
	/// <summary>
	/// Same tracking as the shot coroutines, but it reads the grenade Transform's current position
	/// and never fades alpha, so it runs until removeGrenadeIndicator sets alpha to 0.
	/// </summary>
	IEnumerator grenadeIndicator_alpha1(int num){
		while(grenade_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (grenade_indicators[num].target.position);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =grenade_indicators[num].target.position - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			if(angle<90){
				grenade_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				grenade_indicators[num].angle_indicator=-tarAngle;
			}
			yield return 0;
		}
		grenade_indicators[num].run=false;
		// Clears the grenade's ID from the finished slot, matching what removeGrenadeIndicator
		// does.
		grenade_indicators[num].viewID=this.networkView.viewID;
		StopCoroutine("grenadeIndicator_alpha1");
	}
	IEnumerator grenadeIndicator_alpha2(int num){
		while(grenade_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (grenade_indicators[num].target.position);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =grenade_indicators[num].target.position - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			if(angle<90){
				grenade_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				grenade_indicators[num].angle_indicator=-tarAngle;
			}
			yield return 0;
		}
		grenade_indicators[num].run=false;
		grenade_indicators[num].viewID=this.networkView.viewID;
		StopCoroutine("grenadeIndicator_alpha2");
	}
	IEnumerator grenadeIndicator_alpha3(int num){
	while(grenade_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (grenade_indicators[num].target.position);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =grenade_indicators[num].target.position - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			if(angle<90){
				grenade_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				grenade_indicators[num].angle_indicator=-tarAngle;
			}
			yield return 0;
		}
		grenade_indicators[num].run=false;
		grenade_indicators[num].viewID=this.networkView.viewID;
		StopCoroutine("grenadeIndicator_alpha3");
	}
	IEnumerator grenadeIndicator_alpha4(int num){
		while(grenade_indicators[num].alpha>0){
			Vector3 targetPos = cam.WorldToScreenPoint (grenade_indicators[num].target.position);
			Vector3 screenCenter = new Vector3 (Screen.width / 2 , Screen.height / 2 , 0);
			float tarAngle = ((Mathf.Atan2 (targetPos.x - screenCenter.x,targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			float tarAngle2 = ((Mathf.Atan2 (targetPos.x - screenCenter.x,Screen.height - targetPos.z - screenCenter.y))*Mathf.Rad2Deg ); 
			Vector3 targetDir =grenade_indicators[num].target.position - cam.transform.position;
			Vector3 forward = cam.transform.forward;
			float angle = Vector3.Angle(targetDir,forward);
			if(angle<90){
				grenade_indicators[num].angle_indicator=tarAngle2;
			}
			if(angle>90){
				grenade_indicators[num].angle_indicator=-tarAngle;
			}
			yield return 0;
		}
		grenade_indicators[num].run=false;
		grenade_indicators[num].viewID=this.networkView.viewID;
		StopCoroutine("grenadeIndicator_alpha4");
	}
	/// <summary>
	/// Fades the splash by 0.8 per second, so an alpha of 2 lasts 2.5 seconds, and shakes the view
	/// while shake_time is positive.
	/// </summary>
	IEnumerator splashBloodAlpha(){
		while(splash_alpha>0){
			splash_alpha-=Time.deltaTime*0.8f;
			if(shake_time>0){
				// Adds a fast sine wobble to both look scripts, scaled by the remaining shake
				// time. With shake_timeAmount 1, the peak swing is 5 degrees at first and 2.5
				// degrees after half a second.
				script_mouseLook.rotationX+=Mathf.Sin(100 * Time.time) * shake_time*5;
				script_mouseLookY.rotationY+=Mathf.Sin(100 * Time.time) * shake_time*5;
				shake_time-=Time.deltaTime;
			}else{
				shake_time=0;
			}
			yield return 0;
		}
		splash_alpha=0;
		StopCoroutine("splashBloodAlpha");
	}
}
