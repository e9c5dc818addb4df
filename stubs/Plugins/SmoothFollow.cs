// Stand-in for Standard Assets' SmoothFollow; not the real script. In LateUpdate the camera eases
// towards a point distance behind its target (by the target's yaw) and height above it, and looks
// at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10, height = 5, heightDamping = 2, rotationDamping = 3;

	void LateUpdate()
	{
		if (!target) return;
		float yaw = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
		Vector3 p = target.position - Quaternion.Euler(0, yaw, 0) * Vector3.forward * distance;
		p.y = y;
		transform.position = p;
		transform.LookAt(target);
	}
}
