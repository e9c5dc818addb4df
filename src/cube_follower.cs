/*
 * On the locally owned soldier only, copies Target's local position and rotation onto this
 * transform each frame once the two drift apart.
 */
using UnityEngine;

public class cube_follower : MonoBehaviour {
	public Transform soldier_parent;
	public Transform Target;
	public bool lookat;
	
	void Start () {
		if(soldier_parent.networkView.isMine){
			lookat=true;
		}
	}
	
	void Update () {
		if (lookat) {
			// A difference above 0.001 on any axis triggers the copy; for rotation, the
			// quaternion's x, y and z components are compared.
			if((Mathf.Abs(transform.localPosition.x-Target.localPosition.x)>0.001f) || (Mathf.Abs(transform.localPosition.y-Target.localPosition.y)>0.001f) || (Mathf.Abs(transform.localPosition.z-Target.localPosition.z)>0.001f)){
				transform.localPosition=Target.localPosition;
			}
			if((Mathf.Abs(transform.localRotation.x-Target.localRotation.x)>0.001f) || (Mathf.Abs(transform.localRotation.y-Target.localRotation.y)>0.001f) || (Mathf.Abs(transform.localRotation.z-Target.localRotation.z)>0.001f)){
				transform.localRotation=Target.localRotation;
			}
		}
	}
}
