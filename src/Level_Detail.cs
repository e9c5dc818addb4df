/*
 * Activates level detail groups from the menu's level_details_setting: Low is always activated,
 * setting 1 adds Normal and High, setting 2 adds only Normal, and any other value leaves just Low.
 */
using UnityEngine;

public class Level_Detail : MonoBehaviour {
	public GameObject Level_Details_Low;
	public GameObject Level_Details_Normal;
	public GameObject Level_Details_High;
	
	Menu_Details script_menu_details;
	
	void Start () {
		script_menu_details=GameObject.Find("menu_details").GetComponent<Menu_Details>();
		
		Level_Details_Low.SetActiveRecursively(true);
		if(script_menu_details.level_details_setting==1){
			Level_Details_Normal.SetActiveRecursively(true);
			Level_Details_High.SetActiveRecursively(true);
		}
		if(script_menu_details.level_details_setting==2){
			Level_Details_Normal.SetActiveRecursively(true);
		}
	}
}
