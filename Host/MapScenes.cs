// Scene builders for the maps S1, S2 and S3 (Menu.scenes): in code, the objects and field values
// that the map scenes and the player prefab would hold, as far as the scripts find them by name or
// read them from public fields. Art is a blank placeholder. Register also wires the game server
// stand-in (stubs/GameServer) in as the other side of the legacy networking.
using System;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class MapScenes
{
	/// <summary>The master server and game servers the client reaches (Network.Backend).</summary>
	public static GameServer.Backend Servers { get; private set; }

	// Layers as the scripts test them: 0 world, 8 advert planes, 9 other soldiers' mesh, 10 own mesh
	// and weapons, 11/12 black/white body parts, 15/16 black/white controllers.
	const int World = 1 << 0, AdPlanes = 1 << 8, BlackBody = 1 << 11, WhiteBody = 1 << 12, BlackController = 1 << 15, WhiteController = 1 << 16;

	/// <summary>
	/// Each call swaps in a fresh GameServer.Backend, points Network at it, and re-registers the
	/// three map levels; nothing is built until a level loads.
	/// </summary>
	public static void Register()
	{
		Servers = new GameServer.Backend();
		Network.Reset(Servers);
		// Each lambda keeps its own copy of the name, so loading "S2" runs Map("S2"), and the
		// ambience clip below becomes "ambience_S2".
		foreach (var name in new[] { "S1", "S2", "S3" }) { var level = name; Engine.RegisterLevel(level, () => Map(level)); }
	}

	// ---- helpers ----
	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		// The position is set after parenting with worldPositionStays false, so x, y, z are
		// relative to the parent; with a null parent they are world coordinates.
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	static Texture2D Tex(string name) { return Texture2D.Blank(name); }
	static AudioClip Sound(string name) { return AudioClip.Blank(name); }
	/// <summary>
	/// With no clip name the AudioSource is left without a clip, for scripts that assign clips when
	/// they play them.
	/// </summary>
	static AudioSource Audio(GameObject go, string clip = null)
	{
		var a = go.AddComponent<AudioSource>();
		if (clip != null) a.clip = Sound(clip);
		return a;
	}
	/// <summary>
	/// Distinct adds each clip name once even if it is passed twice; every clip is an empty
	/// one-second clip registered under its own name.
	/// </summary>
	static Animation Anim(GameObject go, params string[] clips)
	{
		var a = go.AddComponent<Animation>();
		foreach (var c in clips.Distinct()) a.AddClip(new AnimationClip { name = c, length = 1f }, c);
		return a;
	}
	/// <summary>Gives each Texture2D field the script leaves unset a blank picture named after the field.</summary>
	internal static void Textures(object script)
	{
		// Only public fields of exactly type Texture2D are filled, not arrays or other types;
		// fields already holding a texture keep it, so call this after the specific textures are
		// set.
		foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(Texture2D) && f.GetValue(script) == null))
			f.SetValue(script, Tex(f.Name));
	}
	/// <summary>
	/// The collider is a solid box, not a trigger, and the surface tag goes on its object; Part
	/// does the same for body parts with a different size.
	/// </summary>
	static BoxCollider Box(string name, Transform parent, Vector3 at, Vector3 size, string tag)
	{
		var go = Obj(name, parent, at.x, at.y, at.z);
		go.tag = tag;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}
	/// <summary>
	/// Only the pool's blood prefab is built with particle_stop; the player's set below is built
	/// without it.
	/// </summary>
	static ParticleSystem Particles(string name, bool stopper = false)
	{
		return Engine.Prefab(() => {
			var go = new GameObject(name);
			var ps = go.AddComponent<ParticleSystem>();
			if (stopper) go.AddComponent<particle_stop>();
			return ps;
		});
	}

	// ---- the map ----
	static void Map(string level)
	{
		// Ground and walls, tagged with the surfaces player_shoot tells apart.
		Box("ground", null, new Vector3(0, -0.5f, 0), new Vector3(120, 1, 120), "dirt");
		// The four walls are 60 m long and 4 m high, centred at y = 2 so they stand on the
		// ground's top face at y = 0 (the ground is 1 m thick, centred at -0.5).
		Box("wall_concrete", null, new Vector3(0, 2, 40), new Vector3(60, 4, 1), "concrete");
		Box("wall_metal", null, new Vector3(0, 2, -40), new Vector3(60, 4, 1), "metal");
		Box("wall_wood", null, new Vector3(40, 2, 0), new Vector3(1, 4, 60), "wood");
		Box("sand_bags", null, new Vector3(-40, 1, 0), new Vector3(1, 2, 60), "sand");
		// A 2 m wood cube resting on the ground 8 m along +x from the centre.
		Box("crates", null, new Vector3(8, 1, 0), new Vector3(2, 2, 2), "wood");
		// Panels ahead of the black spawns (which face the white ones along +z), 6 m to the left of the
		// first spawn's line of fire and 6 and 12 m to its right; the wood one is a grenade's cover.
		Box("panel_sand", null, new Vector3(-16, 2, 6), new Vector3(6, 4, 0.5f), "sand");
		// The panels are 6 m wide, 4 m high and 0.5 m thick, all at z = 6, between the two spawn
		// rows.
		Box("panel_wood", null, new Vector3(-4, 2, 6), new Vector3(6, 4, 0.5f), "wood");
		Box("panel_metal", null, new Vector3(2, 2, 6), new Vector3(6, 4, 0.5f), "metal");

		// The two rows share one parent, and each spawn is its child.
		var positions = Obj("soldier_positions", null).AddComponent<soldier_positions>();
		// Spawn i sits at x = -10 + 4i, so the six black spawns run x = -10, -6, -2, 2, 6, 10 at z
		// = -10; the white ones mirror them at z = 10.
		positions.soldierPositions_groupOne = Enumerable.Range(0, 6).Select(i => Obj("black_" + i, positions.transform, -10 + 4 * i, 1.1f, -10).transform).ToArray();
		positions.soldierPositions_groupTwo = Enumerable.Range(0, 6).Select(i => Obj("white_" + i, positions.transform, -10 + 4 * i, 1.1f, 10).transform).ToArray();

		var pool = Obj("pool_manager", null).AddComponent<pool_manager>();
		// A count of 10 is handed to pool_manager as particle_max.
		pool.particle_max = 10;
		pool.concrete_perefab = Particles("concrete_particle"); pool.wood_perefab = Particles("wood_particle");
		pool.metal_perefab = Particles("metal_particle"); pool.sand_perefab = Particles("sand_particle");
		pool.dirt_perefab = Particles("dirt_particle"); pool.explosion_perefab = Particles("explosion");
		pool.blood_perefab = Particles("blood", true);
		pool.bullet_perefab = Bullet(); pool.bullet_decal_perefab = Decal();
		// An empty object at the origin; nothing built here keeps a reference to it.
		Obj("bullet_parents", null);

		var ammoGo = Obj("trigger_ammo", null, -4, 1, -15); // 5 m behind where the first black spawn faces the wood panel
		// The trigger box is sized through GetComponent, which returns the collider added on the
		// line before: 3 × 2 × 3 m around the box's centre.
		ammoGo.AddComponent<BoxCollider>().isTrigger = true;
		ammoGo.GetComponent<BoxCollider>().size = new Vector3(3, 2, 3);
		Audio(ammoGo, "ammo_full");
		ammoGo.AddComponent<ToFarsi>();
		var ammo = ammoGo.AddComponent<Ammo_Box>();
		// The label floats 1.5 m above the trigger's centre.
		ammo.ammo_text = Obj("ammo_text", ammoGo.transform, 0, 1.5f, 0).AddComponent<TextMesh>();
		ammo.ammo_text.text = "مهمات";
		ammo.skin = new GUISkin { name = "ammo_skin" }; ammo.font = new Font { name = "persian_font" };
		// Both bars start at (312, 620) and share a height of 12; only the black bar is given a
		// width here.
		ammo.black_pos_x = ammo.red_pos_x = 312; ammo.black_pos_y = ammo.red_pos_y = 620;
		ammo.black_width = 400; ammo.black_height = ammo.red_height = 12;
		ammo.amount_timer = 400; ammo.reload_speed = 80;
		// The black bar is partly transparent (alpha 200 of 255), the red one opaque.
		ammo.black_color = new Color32(0, 0, 0, 200); ammo.red_color = new Color32(200, 30, 30, 255);

		var ads = Obj("ads_positions", null).AddComponent<ads_positions>();
		ads.ads_pos = Enumerable.Range(0, 4).Select(i => {
			// Advert view i is at x = -30 + 20i, giving -30, -10, 10 and 30 at 6 m up.
			var t = Obj("ads_" + i, ads.transform, -30 + 20 * i, 6, 0).transform;
			// Each view is tilted 15° down and turned a further 90° per index: yaw 0, 90, 180 and
			// 270.
			t.localEulerAngles = new Vector3(15, 90 * i, 0);
			return t;
		}).ToArray();
		// One entry per advert view, all four equal.
		ads.ads_times = new[] { 8, 8, 8, 8 };
		// Billboards: the planes an advert touch is tested against, and the materials the advert pictures go on.
		var boards = Obj("billboards", null);
		var pics = boards.AddComponent<tablighat_pics>();
		for (int i = 0; i < 4; i++)
		{
			// The planes are named "1" to "4" and stand at z = 39, just in front of the concrete
			// wall, whose 1 m thickness spans z = 39.5 to 40.5.
			var plane = Box((i + 1).ToString(), boards.transform, new Vector3(-30 + 20 * i, 5, 39), new Vector3(8, 4, 0.1f), "touch_plane");
			// Layer 8 is the AdPlanes bit that camera_ads receives as its mask in the player
			// prefab, so only these planes answer its advert test.
			plane.gameObject.layer = 8;
			var mat = new Material((Shader)null) { name = "billboard_" + (i + 1) };
			plane.gameObject.AddComponent<MeshRenderer>().material = mat;
			// Materials are added in plane order, so entry i of lcds_detail belongs to plane
			// "i+1".
			pics.lcds_detail.Add(new tablighat_pics.lcds_class { mat = mat });
		}
		// The screen hangs at z = -39, in front of the metal wall, and reads its pictures from the
		// billboards' tablighat_pics.
		var lcd = Obj("lcd", null, 0, 3, -39).AddComponent<LCDs>();
		lcd.script_tablighat = pics;
		lcd.lcds_detail.Add(new LCDs.lcds_class { num = 0, mat = new Material((Shader)null) { name = "lcd" } });

		var detail = Obj("level_details", null).AddComponent<Level_Detail>();
		detail.Level_Details_Low = Obj("details_low", detail.transform);
		detail.Level_Details_Normal = Obj("details_normal", detail.transform);
		detail.Level_Details_High = Obj("details_high", detail.transform);
		// Only the low detail group starts active; the normal and high groups start switched off.
		detail.Level_Details_Normal.SetActive(false);
		detail.Level_Details_High.SetActive(false);
		var ambience = Obj("ambience", null);
		ambience.AddComponent<audio_ambience>().ambience = Audio(ambience, "ambience_" + level);
		// Set after audio_ambience is added; the clip is the per-level one created with the
		// AudioSource.
		ambience.GetComponent<AudioSource>().loop = true;

		// The touch controls (EasyTouch). "joysticks" is the object Server finds and a local death
		// switches off; the controls themselves are not under it.
		Obj("joysticks", null);
		// The EasyTouch controls are parented here, not under "joysticks".
		var touch = Obj("EasyTouch", null);
		// Each joystick's JoystickName matches its object name, and every stick gets the same
		// blank area texture.
		Func<string, EasyJoystick> stick = n => { var j = Obj(n, touch.transform).AddComponent<EasyJoystick>(); j.JoystickName = n; j.areaTexture = Tex("joystick_area"); return j; };
		Func<string, EasyButton> button = n => { var b = Obj(n, touch.transform).AddComponent<EasyButton>(); b.ButtonName = n; return b; };
		var sticks = new[] { stick("ShootJoystick"), stick("MoveJoystick"), stick("RotateJoystick"), stick("RotateJoystick2"), stick("RotateJoystick3"), stick("ShootJoystick2") };
		// Order matters: Server's menu button is taken as the last entry, "menu"; the others are
		// found by ButtonName.
		var buttons = new[] { "neshane", "reload", "jump", "sit", "changeWeapon", "selectWeapon", "chat", "menu" }.Select(button).ToArray();
		// "next" is built apart from the array, so it is handed to Server only as next_btn and not
		// among easy_buttons.
		var next = button("next");

		var serverGo = Obj("server", null);
		var view = serverGo.AddComponent<NetworkView>();
		// A fixed view ID of 1 owned by Network.ServerPlayer; the player prefab's NetworkView gets
		// no ID here.
		view.viewID = new NetworkViewID(1, Network.ServerPlayer);
		view.stateSynchronization = NetworkStateSynchronization.Off;
		Audio(serverGo, "countdown");
		serverGo.AddComponent<ToFarsi>();
		serverGo.AddComponent<chat_filter>();
		var server = serverGo.AddComponent<Server>();
		// The player prefab is built through Engine.Prefab from a factory, with the "chat" button
		// passed in for its JoystickEvent.
		server.player = Engine.Prefab(() => Player(buttons.First(b => b.ButtonName == "chat")));
		server.chat_alarm = Audio(Obj("chat_alarm", serverGo.transform), "chat_alarm");
		server.skin = new GUISkin { name = "server_skin" };
		server.font = new Font { name = "persian_font" };
		// Runs after the skin and font are set; every Texture2D field of Server still unset gets a
		// blank texture named after it.
		Textures(server);
		server.easy_joysticks = sticks;
		server.easy_buttons = buttons;
		// This is the "menu" button, because that name ends the buttons array.
		server.menu_btn = buttons.Last();
		server.shop_btn = buttons.First(b => b.ButtonName == "selectWeapon");
		server.change_btn = buttons.First(b => b.ButtonName == "changeWeapon");
		server.next_btn = next;
		server.audio_clips = new[] { Sound("countdown_beep"), Sound("round_start") };
		// Server's totals list starts with one empty entry.
		server.players_toalInfo.Add(new Server.players_totalInfo_class());
		server.script_ammo = ammo;
		server.ping_limit = 400;
		// The kill feed: each line goes after removeTimerAmount seconds.
		server.removeTimerAmount = 4;
	}

	static Transform Bullet()
	{
		// Each bullet prefab is built with its own decal prefab and impact particle.
		return Engine.Prefab(() => {
			var go = new GameObject("bullet");
			var b = go.AddComponent<bullet>();
			b.decall_bullet = Decal().gameObject;
			b.particle_bullet = Particles("bullet_particle");
			return go.transform;
		});
	}
	static Transform Decal()
	{
		return Engine.Prefab(() => {
			var go = new GameObject("bullet_decal");
			// The decal's AudioSource has no clip of its own; the two impact sounds are handed to
			// decal_bullet.
			Audio(go);
			go.AddComponent<decal_bullet>().audio_clips = new[] { Sound("impact1"), Sound("impact2") };
			return go.transform;
		});
	}

	// ---- the player prefab (Server.player) ----
	// Weapons 0-2 rifles, 3-5 pistols, 6-8 sniper rifles, 9-11 machine guns, 12 knife, 13 grenade.
	static readonly string[] weaponNames = { "ak47", "m16", "g3", "colt", "deagle", "glock", "awp", "dragunov", "m24", "mp5", "uzi", "pkm", "knife", "grenade" };

	static player_shoot.weapons_class WeaponSettings(int i)
	{
		// Index ranges decide everything: 0-2 rifles, 3-5 pistols, 6-8 snipers, 9-11 machine guns,
		// 12 knife, 13 grenade. For i = 7: snipe, single shot, damage 90, head 100, 5 rounds, 4
		// magazines, 15 spare, delay 1.2 s, "scope" texture.
		var w = new player_shoot.weapons_class();
		string n = weaponNames[i];
		// Sound names come from the weapon name, for example "ak47_single", "ak47_auto" and
		// "ak47_reload".
		w.singleshot_sound = Sound(n + "_single"); w.automaticshot_sound = Sound(n + "_auto"); w.reload = Sound(n + "_reload");
		w.texture_neshane = Tex(i >= 6 && i <= 8 ? "scope" : "no_scope");
		w.snipe = i >= 6 && i <= 8; w.knife = i == 12; w.grenade = i == 13;
		// Only the rifles and machine guns fire automatically; pistols, sniper rifles, the knife
		// and the grenade fire single shots.
		w.automatic = i <= 2 || (i >= 9 && i <= 11);
		w.cam_handle_anim = w.snipe ? "shoot_snipe_camera" : "shoot_light_camera";
		// The "_low" names match the clips added to cam_handle_shoot in Player,
		// "shoot_light_camera_low" and "shoot_snipe_camera_low".
		w.cam_handle_anim_low = w.cam_handle_anim + "_low";
		w.cam_handle_stay_anim = "stay_handle_camera";
		int damage = i <= 2 ? 30 : i <= 5 ? 20 : i <= 8 ? 90 : i <= 11 ? 25 : i == 12 ? 50 : 70;
		// The knife and the grenade fall through to their body damage, so a head hit counts the
		// same: 50 and 70.
		int head = i <= 2 ? 100 : i <= 5 ? 60 : i <= 8 ? 100 : i <= 11 ? 80 : damage;
		// The knife carries no rounds; the grenade counts as a single round.
		int mag = i <= 2 ? 30 : i <= 5 ? 12 : i <= 8 ? 5 : i <= 11 ? 40 : i == 12 ? 0 : 1;
		int mags = i == 12 ? 0 : i == 13 ? 1 : 4;
		w.damage = damage; w.head_damage = head;
		w.kheshab = mag; w.kheshab_S = mag; w.kheshab_num = mags; w.kheshab_num_S = mags;
		w.bullet_num = mag; w.bullet_num_S = mag;
		// Spare rounds are the magazines beyond the loaded one: a rifle gets 30 × (4 − 1) = 90.
		// Math.Max keeps the knife's 0 − 1 from going negative; the grenade gets 1 × 0 = 0.
		w.total_bullet = mag * Math.Max(0, mags - 1); w.total_bullet_S = mag * Math.Max(0, mags - 1);
		// A knife swing outlasts its hit check (0.4 s into the swing; the swing ends 0.1 s before the delay).
		w.shoot_dellay_amount = w.automatic ? 0.1f : w.snipe ? 1.2f : w.knife ? 0.6f : 0.3f;
		return w;
	}

	static Transform Player(EasyButton chat)
	{
		var root = new GameObject("soldier");
		// Network state sync is off on the soldier, as on the server object.
		var view = root.AddComponent<NetworkView>();
		view.stateSynchronization = NetworkStateSynchronization.Off;
		var net = root.AddComponent<network_management>();
		var link = root.AddComponent<server_link>();
		var wnet = root.AddComponent<weapons_network>();
		var alert = root.AddComponent<shoot_alert>();
		var joy = root.AddComponent<JoystickEvent>();

		// The controller: components the own player's scripts switch on start switched off.
		var fpsGo = Obj("Fps_Controller", root.transform);
		// The controller is 2 m tall with a 0.4 m radius; first_person, third_person and the
		// camera markers hang from it.
		var cc = fpsGo.AddComponent<CharacterController>(); cc.height = 2; cc.radius = 0.4f;
		var motor = fpsGo.AddComponent<CharacterMotor>(); motor.enabled = false;
		var fpsInput = fpsGo.AddComponent<FPSInputController>(); fpsInput.enabled = false;
		// This MouseLook turns the controller about the vertical axis; the one on soldier_handle
		// handles pitch.
		var lookX = fpsGo.AddComponent<MouseLook>(); lookX.axes = MouseLook.RotationAxes.MouseX; lookX.sensitivityX = 4; lookX.enabled = false;
		var controller = fpsGo.AddComponent<player_controller>(); controller.enabled = false;
		Audio(fpsGo);
		fpsGo.AddComponent<ToFarsi>();
		var shoot = fpsGo.AddComponent<player_shoot>(); shoot.enabled = false;
		// player_health stays enabled, unlike the controller scripts above it.
		var health = fpsGo.AddComponent<player_health>();
		// The controller is a hit collider too: a grenade's area check lists it (its masks hold the
		// controller layers) and its cover check can meet it before the body parts inside it.
		var fpsHit = fpsGo.AddComponent<parent_viewID>(); fpsHit.viewID = view; fpsHit.script_health = health;
		// player_ragdoll is filled at the end, once the body parts exist.
		var ragdoll = fpsGo.AddComponent<player_ragdoll>();
		var fps = fpsGo.transform;

		var cube = Obj("cube_follower", root.transform).AddComponent<cube_follower>();
		// The follower is a child of the root and targets the controller.
		cube.soldier_parent = root.transform; cube.Target = fps;

		// First-person view (off until enable_character): arms, weapons, camera.
		var firstPerson = Obj("first_person", fps, 0, 0.6f);
		// Switched off in the prefab, so every copy starts without arms, weapons or first-person
		// camera.
		firstPerson.SetActive(false);
		// The handle sits 0.16 m above first_person, which is 0.6 m above the controller: 0.76 m
		// in total.
		var handleGo = Obj("soldier_handle", firstPerson.transform, 0, 0.16f);
		var lookY = handleGo.AddComponent<MouseLook>(); lookY.axes = MouseLook.RotationAxes.MouseY; lookY.sensitivityY = 4;
		Audio(handleGo);
		// One entry per weapon, each naming five clips after the weapon, for example "ak47_stay",
		// "ak47_run", "ak47_reload", "ak47_shoot" and "ak47_draw".
		var anims = Enumerable.Range(0, 14).Select(i => new player_anim.anim_class {
			stay_speed = 1, stay_fade = 0.15f, reload_speed = 1, reload_fade = 0.3f, run_speed = 1, run_fade = 0.15f, shoot_speed = 1,
			anims = new[] { "stay", "run", "reload", "shoot", "draw" }.Select(a => weaponNames[i] + "_" + a).ToArray(),
			cam_pos = new Vector3(0, 0, 0), cam_pos_shoot = new Vector3(0, 0, 0.1f), weapon_pos_normal = new Vector3(0.2f, -0.2f, 0.4f), weapon_pos_shoot = new Vector3(0, -0.15f, 0.35f)
		}).ToArray();
		// All 70 clip names go on the handle's Animation; no two weapons share a name, so Distinct
		// drops none.
		Anim(handleGo, anims.SelectMany(a => a.anims).ToArray());
		var anim = handleGo.AddComponent<player_anim>();
		var handle = handleGo.transform;
		anim.kheshab_audioSource = Audio(Obj("reload_audio", handle));
		// The camera hangs from a chain cam_handle3 → cam_handle4 → cam_handle_shoot, so run, walk
		// and shoot clips on different links can play at once.
		var cam3 = Obj("cam_handle3", handle);
		Anim(cam3, "run_camera", "stay_run_camera", "walk_camera", "walk_camera_zoom", "stay_camera");
		var cam4 = Obj("cam_handle4", cam3.transform);
		var camShoot = Obj("cam_handle_shoot", cam4.transform);
		Anim(camShoot, "shoot_light_camera", "shoot_light_camera_low", "shoot_snipe_camera", "shoot_snipe_camera_low", "first_pose_camera", "stay_handle_camera");
		var camGo = Obj("Main Camera", camShoot.transform);
		// While first_person is on, this is the camera found by the MainCamera tag.
		camGo.tag = "MainCamera";
		var cam = camGo.AddComponent<Camera>();
		var arms = Obj("arms", handle);
		var armsMesh = arms.AddComponent<SkinnedMeshRenderer>();
		armsMesh.materials = new[] { new Material((Shader)null) { name = "arms" } };
		// The shot origin is 0.8 m in front of the handle and 0.1 m below it.
		var shootPos = Obj("shoot_pos", handle, 0, -0.1f, 0.8f).transform;
		var weaponsGo = Obj("weapons", handle);
		var weapons = new Transform[14];
		var muzzles = new GameObject[14];
		for (int i = 0; i < 14; i++)
		{
			// Each weapon starts at (0.2, -0.2, 0.4), the weapon_pos_normal each animation entry
			// holds, with its own Animation holding its five clips and a muzzle 0.6 m ahead.
			var w = Obj(weaponNames[i], weaponsGo.transform, 0.2f, -0.2f, 0.4f);
			Anim(w, anims[i].anims);
			muzzles[i] = Obj("muzzle", w.transform, 0, 0, 0.6f);
			weapons[i] = w.transform;
		}

		// The grenade a throw drops (first person), and the one a remote copy drops.
		Func<Transform, grenade_alert> grenadeObj = parent => {
			// Built twice, under the first-person and the third-person grenade weapon, with parent
			// becoming grenade_pose.
			var g = Obj("grenade_obj", parent);
			var rb = g.AddComponent<Rigidbody>(); rb.isKinematic = true; rb.mass = 3; // the throw's 2000 N: about 20 m
			// The 0.1 m collider starts disabled and the renderers start hidden; grenade_alert
			// receives the Rigidbody's object in this still state.
			var col = g.AddComponent<SphereCollider>(); col.radius = 0.1f; col.enabled = false;
			g.AddComponent<TrailRenderer>();
			Audio(g, "explosion");
			var ga = g.AddComponent<grenade_alert>();
			ga.body = Obj("body", g.transform).AddComponent<MeshRenderer>();
			ga.daste = Obj("daste", g.transform).AddComponent<MeshRenderer>();
			ga.halghe = Obj("halghe", g.transform).AddComponent<MeshRenderer>();
			ga.body.enabled = ga.daste.enabled = ga.halghe.enabled = false;
			// maskLayer covers the black body and controller layers, maskLayer2 the white ones.
			ga.maskLayer = BlackBody | BlackController; ga.maskLayer2 = WhiteBody | WhiteController;
			ga.view = view; ga.FPS = fps; ga.soldier_handle = handle; ga.grenade_pose = parent;
			ga.script_network = net; ga.script_shoot = shoot; ga.script_weaponNetwork = wnet; ga.script_anim = anim;
			return ga;
		};
		var fpGrenade = weapons[13].gameObject.AddComponent<grenade>();
		// The first-person grenade object hangs under weapon 13 and shares player_shoot with the
		// knife and the animation scripts.
		fpGrenade.grenade_obj = grenadeObj(weapons[13]).transform; fpGrenade.script_shoot = shoot;
		var knifeScript = weapons[12].gameObject.AddComponent<knife>();
		// Two ray origins 0.2 m ahead of the blade, 0.1 m apart sideways.
		knifeScript.FPS = fps; knifeScript.rays_obj = new[] { Obj("ray_1", weapons[12], 0, 0, 0.2f), Obj("ray_2", weapons[12], 0.1f, 0, 0.2f) };
		// Unlike the grenade's masks, the knife's hold only the body layers, not the controller
		// layers.
		knifeScript.masklayer1 = BlackBody; knifeScript.masklayer2 = WhiteBody; knifeScript.damage = 50; // the knife weapon's damage
		knifeScript.script_network = net; knifeScript.script_anim = anim; knifeScript.script_shoot = shoot;

		anim.first_person = fps; anim.red_soldier = handle; anim.body_graphic = arms.transform;
		anim.cam_handle3 = cam3.transform; anim.cam_handle4 = cam4.transform;
		anim.weapons_anims = anims; anim.weapons = weapons; anim.script_FPS = fpsInput;
		// Eight footstep and landing sounds, plain and sand variants, in a fixed order.
		anim.audio_clips = new[] { "walk", "run", "jump", "land", "walk_sand", "run_sand", "land_sand", "land_hard" }.Select(Sound).ToArray();

		// Third person: the body the others see, and the own player's on the death camera (its mesh on layer 10).
		var third = Obj("third_person", fps, 0, -1f);
		// The third-person clips cover standing, crouching, jumping, grenade drops and knife use.
		Anim(third, "walk", "run", "sit_walk", "stay_ready", "sit_stay", "stay", "jump", "stand_drop_grenade", "sit_drop_grenade", "stand_knife", "sit_knife");
		var animControl = third.AddComponent<anim_control>();
		animControl.script_network = net; animControl.script_weapon = wnet;
		var body = Obj("soldier_mesh", third.transform);
		var bodyMesh = body.AddComponent<SkinnedMeshRenderer>();
		// Two materials, matching the two-material black and white sets server_link gets below.
		bodyMesh.materials = new[] { new Material((Shader)null) { name = "head" }, new Material((Shader)null) { name = "body" } };
		// third_person is 1 m below the controller, so hips at 1 m up brings them back to the
		// controller's height, with kamar 0.3 m above.
		var hips = Obj("hips", third.transform, 0, 1f);
		var kamar = Obj("kamar", hips.transform, 0, 0.3f);
		// Eleven parts; parts[0], the hips part, is GUI2D_Name's hip_body, and the whole array in
		// this order is the ragdoll's joints.
		var parts = new[] {
			Part("hips_part", hips.transform, 0, 0, 0, "blood_belly"), Part("chest", kamar.transform, 0, 0.2f, 0, "blood_chest"),
			Part("head", kamar.transform, 0, 0.6f, 0, "blood_head"),
			Part("shoulder_l", kamar.transform, -0.25f, 0.35f, 0, "blood_shoulder"), Part("shoulder_r", kamar.transform, 0.25f, 0.35f, 0, "blood_shoulder"),
			Part("forearm_l", kamar.transform, -0.3f, 0.05f, 0.1f, "blood_forearm"), Part("forearm_r", kamar.transform, 0.3f, 0.05f, 0.1f, "blood_forearm"),
			Part("leg_l", hips.transform, -0.12f, -0.35f, 0, "blood_leg"), Part("leg_r", hips.transform, 0.12f, -0.35f, 0, "blood_leg"),
			Part("shin_l", hips.transform, -0.12f, -0.8f, 0, "blood_shin"), Part("shin_r", hips.transform, 0.12f, -0.8f, 0, "blood_shin"),
		};
		// Every part reports to the same NetworkView and player_health as the controller, so a hit
		// on any of them reaches one health script.
		foreach (var p in parts) { var pv = p.gameObject.AddComponent<parent_viewID>(); pv.viewID = view; pv.script_health = health; }
		var hand = Obj("hand", kamar.transform, 0.3f, 0.1f, 0.3f);
		// The fourteen third-person weapons share weaponNames' indices with the first-person ones,
		// all at the hand's origin.
		var tpWeapons = Enumerable.Range(0, 14).Select(i => Obj(weaponNames[i], hand.transform)).ToArray();
		var tpMuzzles = tpWeapons.Select(w => Obj("muzzle", w.transform, 0, 0, 0.6f)).ToArray();
		var tpGrenade = tpWeapons[13].AddComponent<grenade2>();
		tpGrenade.grenade_obj = grenadeObj(tpWeapons[13].transform).transform;
		// Both grenade objects get the same kamar, the chest node of the third-person body.
		fpGrenade.grenade_obj.GetComponent<grenade_alert>().kamar = tpGrenade.grenade_obj.GetComponent<grenade_alert>().kamar = kamar.transform;
		// Name at 2.2 m and health at 2.1 m above third_person, with the name tag at 2.3 m.
		var nameTarget = Obj("name_target", third.transform, 0, 2.2f).transform;
		var healthTarget = Obj("health_target", third.transform, 0, 2.1f).transform;
		var tagGo = Obj("name_tag", third.transform, 0, 2.3f);
		var nameTag = tagGo.AddComponent<soldier_name>();
		nameTag.name = tagGo.AddComponent<TextMesh>(); nameTag.soldier = root.transform;
		var names = third.AddComponent<GUI2D_Name>();
		names.hip_body = parts[0]; names.soldier = root.transform; names.first_person = fps;
		names.name_target = nameTarget; names.health_target = healthTarget;
		names.font = new Font { name = "name_font" }; names.font2 = new Font { name = "persian_font" }; names.font_size = 18;

		// What others' cameras look at when this player kills them.
		var killer = Obj("killer_pos", fps, 0, 1.5f, -3f);
		var zoom = killer.AddComponent<cameraZoom>();
		// Three ray points: centred, 0.5 m right and 0.5 m left of killer_pos, which sits 1.5 m up
		// and 3 m behind the controller.
		zoom.p1 = Obj("p1", killer.transform).transform; zoom.p2 = Obj("p2", killer.transform, 0.5f).transform; zoom.p3 = Obj("p3", killer.transform, -0.5f).transform;
		// cameraZoom's rays test the world layer only and receive distances of 3, 1 and 4.
		zoom.mask_layer = World; zoom.ray_dis = 3; zoom.min_distance = 1; zoom.cam_distance = 4;
		zoom.enabled = false;
		// The death and advert camera aims at a point 1 m above the controller.
		var zoomTarget = Obj("zoom_target", fps, 0, 1f).transform;

		// The death and advert camera: cam_zoom carries it around, camera_zoom is switched on for the own player.
		var camZoom = Obj("cam_zoom", root.transform);
		var lookZoom = camZoom.AddComponent<MouseLook>(); lookZoom.enabled = false;
		var adsGo = Obj("camera_zoom", camZoom.transform);
		// The second camera is inactive, so it does not compete for Camera.main with the
		// first-person one until it is switched on.
		adsGo.SetActive(false);
		adsGo.AddComponent<Camera>();
		adsGo.tag = "MainCamera"; // Camera.main while the first-person camera is off (dead, adverts)
		var follow = adsGo.AddComponent<SmoothFollow>(); follow.enabled = false;
		var adsCam = adsGo.AddComponent<camera_ads>();
		adsCam.soldier = root.transform; adsCam.firstPerson = fps; adsCam.cam_zoom = camZoom.transform;
		// AdPlanes is layer 8, the layer of the billboard planes in the map.
		adsCam.zoom_target = zoomTarget; adsCam.maskLayer = AdPlanes; adsCam.script_joystick = joy;

		net.third_person = third.transform; net.first_person = firstPerson.transform; net.kamar = kamar.transform;
		net.fps_soldier = handle; net.Fps_Controller = fps; net.cube_follower = cube.transform;

		link.Fps_Controller = fps; link.third_person = third.transform; link.first_person = firstPerson.transform; link.soldier_anim = handle;
		link.Third_personMesh = bodyMesh; link.First_personMesh = armsMesh;
		link.black_textureBody = Tex("black_body"); link.black_texturehead = Tex("black_head");
		link.white_textureBody = Tex("white_body"); link.white_texturehead = Tex("white_head");
		Func<string, int, Material[]> mats = (n, count) => Enumerable.Range(0, count).Select(i => new Material((Shader)null) { name = n + i }).ToArray();
		// Third-person sets have two materials each, for the head and body slots; first-person
		// sets have one, for the arms.
		link.black_material1 = mats("black_third", 2); link.white_material1 = mats("white_third", 2);
		link.black_material2 = mats("black_first", 1); link.white_material2 = mats("white_first", 1);
		link.camera_zoom = adsGo.transform; link.zoom_target = zoomTarget; link.killer_pos = killer.transform;
		// A point 10 000 m above the origin.
		link.watting_pose = new Vector3(0, 10000, 0);

		wnet.Fps_Controller = fps; wnet.cube_follower = cube.transform;
		// The snipe, knife and automatic flags repeat WeaponSettings' index rules; the far-away
		// shot sound is named after the weapon, for example "ak47_far".
		wnet.weapon_details = Enumerable.Range(0, 14).Select(i => new weapons_network.weapons_class {
			snipe = i >= 6 && i <= 8, knife = i == 12, automatic = i <= 2 || (i >= 9 && i <= 11), shoot_sound = Sound(weaponNames[i] + "_far")
		}).ToArray();
		// Fourteen zero vectors, one per weapon.
		wnet.weapons = tpWeapons; wnet.weapons_muzzle = tpMuzzles; wnet.weapons_shotPose = new Vector3[14];
		wnet.shoot_pos = Obj("tp_shoot_pos", hand.transform).transform;
		wnet.script_shoot = shoot; wnet.script_anim_control = animControl;

		alert.shootIndicator = Tex("shoot_indicator"); alert.grenadeIndicator = Tex("grenade_indicator"); alert.splashes = new[] { Tex("blood_splash") };
		alert.cam = cam; alert.solider = firstPerson.transform; alert.script_mouseLook = lookX; alert.script_mouseLookY = lookY;

		joy.soldier = root.transform; joy.chatButton = chat; joy.normal_button = Tex("shoot_button"); joy.hover_button = Tex("shoot_button_hover");
		joy.script_network = net; joy.ch_motor = motor; joy.ch_controller = cc; joy.script_FPS = fpsInput; joy.script_controller = controller;
		joy.script_shoot = shoot; joy.script_anim = anim; joy.mouse_fps = lookX; joy.mouse_red = lookY; joy.script_health = health; joy.script_ads = adsCam;

		// Both soldier and soldier_handle point at the same handle transform.
		controller.first_person = fps; controller.soldier = handle; controller.soldier_handle = handle; controller.cube_follower = cube.transform; controller.script_FPS = fpsInput;

		shoot.soldier_parent = root.transform; shoot.cam_handle_shoot = camShoot.transform; shoot.soldier = handle; shoot.shoot_pos = shootPos;
		// player_shoot gets the world layer as its shot mask.
		shoot.red_soldier = handle; shoot.cube_follower = cube.transform; shoot.mask_layer_shoot = World;
		shoot.weapons_obj = weapons; shoot.muzzles_obj = muzzles; shoot.cam = cam;
		// Entry i of the weapon settings matches weapons[i] and muzzles[i].
		shoot.weapon = Enumerable.Range(0, 14).Select(WeaponSettings).ToArray();
		// Shop: items 0-2 the pistols (key 2), 3-11 the main weapons (key 1); the colt and the ak47 come with the player.
		int[] shopNums = { 3, 4, 5, 0, 1, 2, 6, 7, 8, 9, 10, 11 };
		// A price of 0 makes an item active and sold from the start: item 0 (colt) and item 3
		// (ak47). Item 4 is the m16 at 2700, with "shop_m16", "shop_m16_hover" and
		// "shop_m16_active" pictures.
		int[] prices = { 0, 650, 800, 0, 2700, 3100, 4750, 4200, 5000, 1500, 1250, 5750 };
		shoot.weapon_shop = Enumerable.Range(0, 12).Select(i => new player_shoot.shop_items {
			num = shopNums[i], price = prices[i], pic = Tex("shop_" + weaponNames[shopNums[i]]), pic_hover = Tex("shop_" + weaponNames[shopNums[i]] + "_hover"),
			pic_active = Tex("shop_" + weaponNames[shopNums[i]] + "_active"), active = prices[i] == 0, selled = prices[i] == 0
		}).ToArray();
		shoot.skin = new GUISkin { name = "hud_skin" }; shoot.font = new Font { name = "persian_font" };
		// Runs after the skin, font and shop are set, so only Texture2D fields still unset are
		// blanked.
		Textures(shoot);
		shoot.concrete_perefab = Particles("concrete_particle"); shoot.wood_perefab = Particles("wood_particle");
		shoot.metal_perefab = Particles("metal_particle"); shoot.sand_perefab = Particles("sand_particle");
		shoot.dirt_perefab = Particles("dirt_particle"); shoot.blood_perefab = Particles("blood");
		shoot.bullet_perefab = Bullet(); shoot.bullet_decal_perefab = Decal();
		shoot.shoot_end = Sound("shoot_end");

		health.soldier_parent = root.transform; health.fps_controller = fps; health.soldier_fps = handle;

		ragdoll.soldier_parent = root.transform; ragdoll.red_soldier = handle;
		// Positions and angles are read now, before any copy moves, so they hold each part's built
		// pose for the ragdoll to restore.
		ragdoll.joints = parts; ragdoll.joints_pos = parts.Select(p => p.localPosition).ToArray(); ragdoll.joints_rot = parts.Select(p => p.localEulerAngles).ToArray();
		// Each team's mask is the world plus the other team's body layer.
		ragdoll.player_one = World | WhiteBody; ragdoll.player_two = World | BlackBody;
		ragdoll.soldier = third; ragdoll.soldier_mesh = body; ragdoll.solier_fps = firstPerson; ragdoll.cam_zoom = adsGo;
		// Restores third_person to (0, -1, 0), its place under the controller.
		ragdoll.reset_pose = third.transform.localPosition; ragdoll.script_name = names;
		return root.transform;
	}

	static Transform Part(string name, Transform parent, float x, float y, float z, string tag)
	{
		// Tagged for blood effects, with a kinematic Rigidbody and a 0.3 × 0.4 × 0.3 m box; the
		// layer is left as the object was created.
		var go = Obj(name, parent, x, y, z);
		go.tag = tag;
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.4f, 0.3f);
		return go.transform;
	}
}
