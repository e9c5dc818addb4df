/*
 * Keeps another soldier's name label turned toward the local player, at a size that grows with
 * distance beyond def_dis.
 */
using UnityEngine;

public class soldier_name : MonoBehaviour {
	public Transform target;
	public TextMesh name;
	public Transform soldier;
	bool calculate;
	float size = 0;
	public float def_size = 0.008f;
	float dis;
	public float def_dis = 10;
	Server script_server;
	// Use this for initialization
	void Start () {
		script_server=GameObject.Find("server").GetComponent<Server>();
		if(soldier!=script_server.real_player){
			target=script_server.real_player;
			calculate=true;
		}
	}
	void Update(){
		if(calculate){
			dis = Vector3.Distance(transform.position,target.position);
			// With the defaults, labels within 10 units stay 0.008; at 20 units the scale is
			// 0.016, so the apparent size holds.
			size = dis*def_size/def_dis;
			if(size<def_size){
				size=def_size;
			}
			transform.localScale=new Vector3(size,size,size);
			transform.LookAt(target.position);
			transform.localEulerAngles=new Vector3(0,transform.localEulerAngles.y-180,0);
		}
	}
}
