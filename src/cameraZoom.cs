/*
 * Works out how close the camera may sit. Three rays from p1, p2 and p3 look ahead up to ray_dis,
 * and the nearest hit shortens nearDis from cam_distance, but never below min_distance.
 */
using UnityEngine;

public class cameraZoom : MonoBehaviour {

	public Transform p1;
	public Transform p2;
	public Transform p3;

	public LayerMask mask_layer;
	public float ray_dis;
	public float min_distance;

	public float cam_distance;
	public float nearDis;
	float dis;

	void Start () {
	
	}
	
	void Update () {
		Ray ray_1 = new Ray(p1.position, p1.forward);
		RaycastHit hit1;
		Ray ray_2 = new Ray(p2.position, p2.forward);
		RaycastHit hit2;
		Ray ray_3 = new Ray(p3.position, p3.forward);
		RaycastHit hit3;
		
		// With no hits nearDis stays at cam_distance; camera_ads copies it into SmoothFollow each
		// frame while it follows the killer.
		nearDis=cam_distance;
		
		if (Physics.Raycast(ray_1, out hit1, ray_dis, mask_layer)) {
			// A hit shortens the distance by how far inside ray_dis it lies: cam_distance 5,
			// ray_dis 4 and a hit at 1 give 5-(4-1)=2.
			dis=cam_distance-(ray_dis-hit1.distance);
			if(nearDis>dis){nearDis=dis;}
		}
		
		if (Physics.Raycast(ray_2, out hit2, ray_dis, mask_layer)) {
			dis=cam_distance-(ray_dis-hit2.distance);
			if(nearDis>dis){nearDis=dis;}
		}
		
		if (Physics.Raycast(ray_3, out hit3, ray_dis, mask_layer)) {
			dis=cam_distance-(ray_dis-hit3.distance);
			if(nearDis>dis){nearDis=dis;}
		}
		
		
		if(nearDis<min_distance){nearDis=min_distance;}
	}
}
