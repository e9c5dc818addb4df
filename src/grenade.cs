/*
 * Hands this player_shoot to the grenade_alert on grenade_obj before calling its drop, so drop
 * runs with that shooter set.
 */
using UnityEngine;

public class grenade : MonoBehaviour {
	
	public Transform grenade_obj;
	public player_shoot script_shoot;
	
	public void drop(){
		grenade_obj.GetComponent<grenade_alert>().script_shoot=script_shoot;
		grenade_obj.GetComponent<grenade_alert>().drop();
	}
}
