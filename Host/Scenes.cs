// Scene builders: create, in code, the objects and field values that the game's scene and prefab
// files would hold (there are no scene files here; textures, fonts and sounds are blank placeholders).
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterLevel("Splash", Splash);
		Engine.RegisterLevel("S0", Menu);
		MapScenes.Register();
	}

	static Texture2D Tex(string name) { return Texture2D.Blank(name); }
	static Texture2D[] Texs(string name, int count) { return Enumerable.Range(1, count).Select(i => Tex(name + i)).ToArray(); }

	static void Splash()
	{
		var splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
		splash.BG = Tex("splash_bg");
		splash.pixel = Tex("pixel");
	}

	/// <summary>S0: the menu object, with the menu_details prefab it instantiates on the first visit.</summary>
	static void Menu()
	{
		var details = Engine.Prefab(() => new GameObject("menu_details", typeof(Menu_Details)));
		var go = new GameObject("Menu");
		var sound = go.AddComponent<AudioSource>();
		sound.clip = AudioClip.Blank("button_click");
		var menu = go.AddComponent<Menu>();
		menu.farsi = go.AddComponent<ToFarsi>();
		menu.display_info = go.AddComponent<DisplayMetricsAndroid>();
		menu.script_filter = go.AddComponent<chat_filter>();
		menu.menu_details = details;
		menu.btn_sound = sound;
		menu.skin = new GUISkin { name = "menu_skin" };
		menu.font = new Font { name = "persian_font" };
		menu.font2 = new Font { name = "persian_font2" };
		menu.Levels = Texs("map", 3);
		menu.help_pics = Texs("help", 4);
		menu.ad_explain = Texs("ad_explain", 2);
		MapScenes.Textures(menu);
	}
}
