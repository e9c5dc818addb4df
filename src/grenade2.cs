/*
 * Calls drop on the grenade_alert of grenade_obj without assigning a shooter.
 */
using UnityEngine;

public class grenade2 : MonoBehaviour {
	
	public Transform grenade_obj;
	
	public void drop(){
		grenade_obj.GetComponent<grenade_alert>().drop();
	}
}
