using System;
using System.Collections.Generic;
using UnityEngine;

public class tablighat_pics : MonoBehaviour {
    public Menu_Details menu_details;
    private bool load_texture;
    public List<lcds_class> lcds_detail = new List<lcds_class>();
	
    [Serializable]
    public class lcds_class {
        public Material mat;
    }
	
    private void Start() {
        menu_details = GameObject.Find("menu_details").GetComponent<Menu_Details>();
    }

    private void Update() {
        // advers_pics must hold at least as many entries as lcds_detail, or indexing throws. The
        // textures are applied each frame until every picture has arrived; the next frame disables
        // this script.
        if (!load_texture && menu_details.advers_pics.Count > 0) {
            load_texture = true;
            for (int i = 0; i < lcds_detail.Count; i++) {
                if (menu_details.advers_pics[i].pic != null) {
                    lcds_detail[i].mat.mainTexture = menu_details.advers_pics[i].pic;
                }
                else {
                    load_texture = false;
                }
            }
        }
        else if (load_texture) {
            base.enabled = false;
        }
    }
}
