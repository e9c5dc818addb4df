/*
 * Each frame, projects a target to screen space, measures its angle from the camera's forward axis
 * and picks an arrow rotation. OnGUI then draws debug angle labels and a rotated green text arrow
 * in a 1024x768 layout scaled to the real screen.
 */
using UnityEngine;
public class GUI_Arrow : MonoBehaviour {
	//摄像机  
	public Camera cam;  
	public Transform target;  

	private float tarAngle; 
	private float tarAngle2; 
	public Vector3 targetPos; 
	public Vector3 screenCenter; 
	//角度差  
	private float angle;  
	//绕轴旋转角度
	public float ArrowAngle;
	//X,Y轴缩放数值控制，可调节指针位置  
	private float X=1024;  
	private float Y=768;  
	void Start () {  
	}  


	void Update () {  
		//获取摄像机到目标点的方位  
		targetPos = cam.WorldToScreenPoint(target.position);  
		//计算指针中心位置  
		screenCenter = new Vector3(Screen.width/2,Screen.height/2,0);  
		//计算目标和屏幕中心的夹角，得出角度  
		tarAngle = Mathf.Atan2 (targetPos.x - screenCenter.x, targetPos.z - screenCenter.y) * Mathf.Rad2Deg;  
		tarAngle2 = Mathf.Atan2 (targetPos.x - screenCenter.x, Screen.height-targetPos.z - screenCenter.y) * Mathf.Rad2Deg;  
		//计算摄像机位置与对象位置夹角  
		Vector3 tarForw = target.transform.position - cam.transform.position;  
		//计算摄像机方向向量与目标对象向量夹角  
		Vector3 camForw = cam.transform.forward;  
		angle = Vector3.Angle(tarForw, camForw);  
		// Targets under 90 degrees from the camera's forward axis use tarAngle2, and those beyond
		// use the negated tarAngle. At exactly 90 degrees ArrowAngle keeps its last value.
		if (angle <90)
		{
			ArrowAngle=tarAngle2;
			//指针正方向与目标方向夹角差  
		}  
		if (angle > 90)
		{
			ArrowAngle=-tarAngle;
		}  
	}  


	void OnGUI ()  
	{  
		// Scales GUI coordinates so the 1024x768 layout fills any screen. For example, a 2048x1536
		// screen doubles both axes.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1f * Screen.width / X, 1f * Screen.height / Y, 1f));  

		//中心点  
		Vector2 guiCenter = new Vector2(Screen.width/2,Screen.height/2);  

		GUI.skin.label.fontSize = 20; 
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		GUI.skin.label.normal.textColor = Color.white;
		GUI.Label(new Rect(20, 20, 300, 100),"angle = " +  angle);  
		GUI.Label(new Rect(20, 100, 300, 100),"tarAngle = " +  tarAngle);  
		GUI.Label(new Rect(20, 180, 300, 100),"tarAngle2 = " +  tarAngle2);     


		//设置GUI中心点  
		GUI.skin.label.alignment = TextAnchor.MiddleCenter; 
		GUIUtility.RotateAroundPivot (ArrowAngle,guiCenter);  

		GUI.skin.label.normal.textColor = Color.green;  
		GUI.Label (new Rect(X/2 -50,Y/2 - 350, 100, 20),"^^^^^^");
		GUIUtility.RotateAroundPivot (0f,guiCenter);  
	}  
}  
