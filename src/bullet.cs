/*
 * Moves a bullet toward target while shoot is set. On arrival it places and plays the impact
 * effects (a decal plus particles, or only particles when blood is set), then clears shoot and
 * deactivates itself.
 */
using UnityEngine;

public class bullet : MonoBehaviour {
	public GameObject decall_bullet;
	public ParticleSystem particle_bullet;
	public bool shoot;
	public bool blood;
	public float bullet_speed=0.2f;
	public float target_dis=0.2f;

	[HideInInspector]
	public Vector3 target;
 
	
	void Start (){
	
	}
	
	void Update () {
		if(shoot){
			// Speed is a distance per frame: at 0.2, a target 2 units away comes within a
			// target_dis of 0.2 after nine frames.
			transform.position = Vector3.MoveTowards(transform.position, target, bullet_speed);
			if(Vector3.Distance(transform.position, target)<=target_dis){
				if(!blood){
					decall_bullet.transform.position=target;
					decall_bullet.GetComponent<decal_bullet>().play();
					particle_bullet.transform.position=target;
					particle_bullet.Play();
				}else{
					particle_bullet.transform.position=target;
					particle_bullet.Play();
				}
				shoot=false;
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
