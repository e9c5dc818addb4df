/*
 * Each frame turns this object toward the target and turns soldier_fps about its vertical axis
 * toward the same point, and draws a crosshair at the screen centre. Both turns ease in with
 * Slerp, so they approach the target direction over several frames rather than snapping.
 */
using UnityEngine;

public class lookat : MonoBehaviour
{
	public Texture2D hadaf;
	public Camera cam;
	public Transform soldier_fps;
	public Transform target;
	
	private Vector3 screenRight = new Vector3(0.6f, 0.5f, 0);
    private Vector3 screenLeft = new Vector3(0.4f, 0.5f, 0);
    private Vector3 screenCenter = new Vector3(0.5f, 0.5f, 0);
	
	 public LayerMask mask_layer_shoot;
	private float X = 1024;	private float Y = 768;

	
	void Start ()
	{
	}
	void Update ()
	{
		if(target)
		{ 
			Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);             
		     targetRotation = new Quaternion(targetRotation.x, targetRotation.y, targetRotation.z, targetRotation.w);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 2f);
			
			targetRotation = Quaternion.LookRotation(target.position - soldier_fps.position);             
		     // Keeping only the y and w components leaves a yaw-only rotation, so the soldier
		     // never tilts up or down.
		     targetRotation = new Quaternion(0, targetRotation.y, 0, targetRotation.w);
			soldier_fps.rotation = Quaternion.Slerp(soldier_fps.rotation, targetRotation, Time.deltaTime * 2f);
		}		
	}
	void OnGUI ()
	{
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1*Screen.width / X, 1*Screen.height/ Y, 1));
		GUI.DrawTexture(new Rect(X / 2 - 25, Y / 2 - 25, 50, 50),hadaf, ScaleMode.StretchToFill, true,10);
	}
}
