/*
 * Copies advert pictures held by tablighat_pics onto the listed materials. Each Update runs one
 * pass, and any picture still null clears load_texture so the pass repeats next frame. The frame
 * after a complete pass disables the component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LCDs : MonoBehaviour {
	bool load_texture;
	public tablighat_pics script_tablighat;
	
	[Serializable]
	public class lcds_class{
		public int num;
		public Material mat;
	}
	
	/// <summary>
	/// Each entry pairs an index into menu_details.advers_pics with the material that receives that
	/// picture.
	/// </summary>
	public List<lcds_class> lcds_detail=new List<lcds_class>();
	
	void Update () {
		if(!load_texture){
			load_texture=true;
			for(int i=0;i<lcds_detail.Count;i++){
				// Materials whose picture is still null keep their current texture until a later pass.
				if(script_tablighat.menu_details.advers_pics[lcds_detail[i].num].pic!=null){
					lcds_detail[i].mat.mainTexture=script_tablighat.menu_details.advers_pics[lcds_detail[i].num].pic;
				}else{
					load_texture=false;
				}
			}
		}else{
			this.enabled=false;
		}
	}
}
