/*
 * Holding Space loops the jump clip, and releasing it cross-fades back to stay.
 */
using UnityEngine;

public class test_anim : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space))
		{
			animation["jump"].wrapMode = WrapMode.Loop;
			animation.CrossFade("jump",0.2f);
		}
		if(Input.GetKeyUp(KeyCode.Space))
		{
			animation.CrossFade("stay",0.2f);
		}
	}
}
