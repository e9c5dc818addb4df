/*
 * Loads the StartMenu scene when any EasyButton is released, whatever its name, while this
 * component is enabled.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour {
	
	void OnEnable(){
		EasyButton.On_ButtonUp += On_ButtonUp;
	}
	
	void OnDisable(){
		//Remove Events
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	
	void OnDestroy(){
		//Remove Events
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	void On_ButtonUp( string buttonName ){
		Application.LoadLevel("StartMenu");
	}
}
