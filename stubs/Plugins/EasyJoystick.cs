// Stand-in for EasyTouch's EasyJoystick and its event argument MovingJoystick; not the real
// plugin. Nothing is drawn: the console's `stick NAME X Y S` moves a stick through Drive (with a finger
// on the screen that follows it), and the stick raises its events from its own Update while its component is enabled, its object
// active, and it is enable.
using UnityEngine;

public class MovingJoystick
{
	public string joystickName;
	public Vector2 joystickAxis;
	public EasyJoystick joystick;
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickHandler(MovingJoystick move);
	public static event JoystickHandler On_JoystickMove, On_JoystickMoveEnd, On_JoystickTap, On_JoystickTouchStart, On_JoystickTouchUp;

	public string JoystickName = "";
	public bool enable = true;
	public Texture2D areaTexture;

	Vector2 axis;
	float driveFor = -1, releaseAt;
	bool touched;

	/// <summary>Console `stick NAME X Y S`: TouchStart in the next frame, Move with joystickAxis (x, y)
	/// each frame for the given seconds from the frame after (the finger's first move), then MoveEnd and TouchUp with the stick back at
	/// its centre (and Tap when it was not moved off it).</summary>
	public static void Drive(string name, float x, float y, float seconds)
	{
		foreach (var j in FindObjectsOfType<EasyJoystick>())
			if (j.JoystickName == name && j.enable)
			{
				j.axis = new Vector2(x, y);
				j.driveFor = Mathf.Max(0, seconds);
				// The finger on the stick, as the scripts that read touches see it.
				Input.Drag(new Vector2(Screen.width * 0.75f, Screen.height * 0.5f), j.axis * 5, Mathf.RoundToInt(j.driveFor / Engine.FrameTime));
				return;
			}
		Engine.Log("stick: no enabled EasyJoystick named " + name);
	}

	void Raise(JoystickHandler e, Vector2 at)
	{
		if (e != null) e(new MovingJoystick { joystickName = JoystickName, joystickAxis = at, joystick = this });
	}

	void Update()
	{
		if (!enable) { driveFor = -1; touched = false; return; }
		if (driveFor >= 0)
		{
			touched = true;
			releaseAt = Time.time + Engine.FrameTime + driveFor;
			driveFor = -1;
			Raise(On_JoystickTouchStart, axis);
		}
		else if (touched && Time.time < releaseAt - 1e-4f)
		{
			Raise(On_JoystickMove, axis);
		}
		else if (touched)
		{
			touched = false;
			Raise(On_JoystickMoveEnd, Vector2.zero);
			Raise(On_JoystickTouchUp, Vector2.zero);
			if (axis == Vector2.zero) Raise(On_JoystickTap, Vector2.zero);
		}
	}

	void OnDisable() { driveFor = -1; touched = false; }
}
