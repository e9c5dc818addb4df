// Stand-in for Standard Assets' MouseLook with this project's extra members (nextRotX, nextRotY,
// public rotationX); not the real script. nextRotX and nextRotY are the wanted yaw and pitch
// (JoystickEvent adds touch movement to them, and mouse movement adds to them here); rotationX and
// rotationY follow them quickly, so kicks added to rotationX/rotationY (recoil, shake) ease back.
// The transform turns from its starting local rotation by rotationX about up and rotationY
// (upwards) about its x axis, as axes says.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15, sensitivityY = 15;
	public float minimumX = -360, maximumX = 360, minimumY = -60, maximumY = 60;
	public float rotationX, rotationY, nextRotX, nextRotY;

	const float follow = 20;
	Quaternion originalRotation;

	void Start() { originalRotation = transform.localRotation; }

	void Update()
	{
		bool freeX = minimumX <= -360 && maximumX >= 360;
		nextRotX += Input.GetAxis("Mouse X") * sensitivityX;
		nextRotY = Mathf.Clamp(nextRotY + Input.GetAxis("Mouse Y") * sensitivityY, minimumY, maximumY);
		if (!freeX) nextRotX = Mathf.Clamp(nextRotX, minimumX, maximumX);
		float t = follow * Time.deltaTime;
		rotationX = Mathf.Lerp(rotationX, nextRotX, t);
		rotationY = Mathf.Clamp(Mathf.Lerp(rotationY, nextRotY, t), minimumY, maximumY);
		if (!freeX) rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);

		Quaternion yaw = Quaternion.AngleAxis(rotationX, Vector3.up), pitch = Quaternion.AngleAxis(rotationY, Vector3.left);
		if (axes == RotationAxes.MouseXAndY) transform.localRotation = originalRotation * yaw * pitch;
		else if (axes == RotationAxes.MouseX) transform.localRotation = originalRotation * yaw;
		else transform.localRotation = originalRotation * pitch;
	}
}
