/*
 * Shows a full-screen background, counts down a delay, then loads the scene "S0" asynchronously;
 * once loading starts, the GUI draws the pixel texture instead of the background.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{
	public Texture2D BG;
	public Texture2D pixel;
	private float X = 1280;
	private float Y = 800;
	private AsyncOperation async;
	public float dellay = 5;

	void Start ()
	{
		X = Screen.currentResolution.width;
		Y = Screen.currentResolution.height; 

		// fade_in runs every 0.01 s and subtracts 0.01 from dellay, so the default of 5 takes
		// about 500 ticks, roughly five seconds, before loading begins.
		InvokeRepeating("fade_in", 0.01f, 0.01f);
		Caching.CleanCache();	
		
	}
	void OnGUI ()
	{
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1*Screen.width / X, 1*Screen.height/ Y, 1));
		if(async == null)
		{
			GUI.DrawTexture(new Rect(0,0,X,Y),BG, ScaleMode.StretchToFill, true,10);
		}
		else
		{
			GUI.DrawTexture(new Rect(0,0,X,Y),pixel, ScaleMode.StretchToFill, true,10);
		}
	}
	void fade_in ()
	{
		if(dellay > 0)
		{
			dellay -= 0.01f;
		}
		else
		{
			StartCoroutine(LoadALevel("S0"));	
			CancelInvoke("fade_in");
		}
	}
	IEnumerator LoadALevel(string levelName)
	{
		async = Application.LoadLevelAsync (levelName);
		yield return async;
	}
}
