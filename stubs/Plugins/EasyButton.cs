// Stand-in for EasyTouch's EasyButton; not the real plugin. Nothing is drawn or touched: the
// console's `button NAME` presses a button through Press, and the button raises its events from
// its own Update while its component is enabled, its object active, and it is enable and
// isActivated.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonHandler(string buttonName);
	public static event ButtonHandler On_ButtonDown, On_ButtonPress, On_ButtonUp;

	public string ButtonName = "";
	public bool enable = true, isActivated = true;
	public int guiDepth;

	float pressFor = -1, releaseAt;
	bool held;

	/// <summary>Console `button NAME`: ButtonDown in the next frame, ButtonPress each frame for the
	/// given seconds (at least that frame), then ButtonUp.</summary>
	public static void Press(string name, float seconds)
	{
		foreach (var b in FindObjectsOfType<EasyButton>())
			if (b.ButtonName == name && b.Usable) { b.pressFor = Mathf.Max(0, seconds); return; }
		Engine.Log("button: no enabled EasyButton named " + name);
	}

	bool Usable { get { return enable && isActivated; } }

	void Update()
	{
		if (!Usable) { pressFor = -1; held = false; return; }
		if (pressFor >= 0)
		{
			held = true;
			releaseAt = Time.time + pressFor;
			pressFor = -1;
			if (On_ButtonDown != null) On_ButtonDown(ButtonName);
			if (On_ButtonPress != null) On_ButtonPress(ButtonName);
		}
		else if (held && Time.time < releaseAt - 1e-4f)
		{
			if (On_ButtonPress != null) On_ButtonPress(ButtonName);
		}
		else if (held)
		{
			held = false;
			if (On_ButtonUp != null) On_ButtonUp(ButtonName);
		}
	}

	void OnDisable() { pressFor = -1; held = false; }
}
