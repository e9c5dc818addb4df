/*
 * These tests play rounds in S2 through the console commands a player would type, then check the
 * state of the player's components, the host's record of the opponent and the GUI controls drawn
 * in the last frame. Join is called before any input, and it caches the components that the
 * helpers and assertions read. Several tests change settings such as OpponentFireSeconds or
 * OpponentGrenadeSeconds partway through. That changes how the opponent behaves for the rest of
 * that test, so later assertions depend on the time waited since. Stick commands take the stick's
 * x, its y and how many seconds it is held.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A round played from the console in S2 (move, shoot, damage and death, weapons, grenade and
/// knife, HUD), and the rules they rest on. The player joins black: its first spawn faces reza's, 20 m ahead along +z,
/// with the wood panel's line of fire 6 m to the right and the ammo box 5 m behind that.</summary>
public class RoundTests
{
	/// <summary>
	/// Set by Join and read by every test and helper. They stay null until Join runs.
	/// </summary>
	Server server;
	server_link link;
	Transform fps;
	player_shoot shoot;
	player_health health;
	GameServer.GameHost host;
	GameServer.Settings settings;
	GameObject reza;

	/// <summary>
	/// Play.Run splits on newlines, so one call could carry several commands.
	/// </summary>
	static void Do(string command) { Play.Run(command); }

	/// <summary>Joins team black and, unless told otherwise, waits for the round to start (3 s waiting, 10 s countdown).</summary>
	void Join(bool start = true)
	{
		// Team 1 is black, so the player spawns facing reza along +z.
		server = Play.JoinTeam(1);
		link = server.real_player.GetComponent<server_link>();
		fps = link.Fps_Controller;
		shoot = fps.GetComponent<player_shoot>();
		health = fps.GetComponent<player_health>();
		host = MapScenes.Servers.Current;
		settings = MapScenes.Servers.Settings;
		reza = GameObject.Find("reza");
		// Tests that pass false act during the waiting time and the countdown, for example to use
		// the shop before the round starts.
		if (start) Do("wait 13");
	}

	/// <summary>The text of the HUD's number at (x, y) (player_shoot.OnGUI).</summary>
	static string Hud(float x, float y) { return GUI.Controls.Last(c => c.rect.x == x && c.rect.y == y && c.rect.width == 215).text; }
	/// <summary>
	/// All four sides must match exactly, so bars whose width encodes a value are checked by their
	/// computed width.
	/// </summary>
	static bool Drawn(float x, float y, float w, float h) { return GUI.Controls.Any(c => c.rect.x == x && c.rect.y == y && c.rect.width == w && c.rect.height == h); }
	/// <summary>
	/// Returns null when nothing with that prefix is playing. Tests use this to show that an effect
	/// has not gone off yet.
	/// </summary>
	static ParticleSystem Playing(string name) { return UnityEngine.Object.FindObjectsOfType<ParticleSystem>().FirstOrDefault(p => p.name.StartsWith(name) && p.isPlaying); }
	/// <summary>
	/// The magazine count; Spare is the count carried outside it. Both read the _S copies.
	/// </summary>
	int Ammo(int weapon) { return shoot.weapon[weapon].bullet_num_S; }
	int Spare(int weapon) { return shoot.weapon[weapon].total_bullet_S; }
	int Stamina { get { return health.PW_S; } }

	[Fact]
	public void MovingSittingRunningAndJumping()
	{
		Join();
		var handle = link.soldier_anim;
		// One second forward brings the player to z = -3. Later steps measure from there.
		Do("stick MoveJoystick 0 1 1");
		Assert.Equal(-3, fps.position.z, 1);
		// Crouching with C lowers the soldier's handle to -0.7.
		Do("key C");
		Do("wait 0.5");
		Assert.Equal(-0.7, handle.localPosition.y, 2);
		// Crouched, another second forward moves from z -3 to 1.
		Do("stick MoveJoystick 0 1 1");
		Assert.Equal(1, fps.position.z, 1);
		// Pressed while crouched, the sit button raises the handle back to 0.16.
		Do("button sit");
		Do("wait 1");
		Assert.Equal(0.16, handle.localPosition.y, 2);
		// A stick y of 3 runs. Half a second of running covers about 6 m and spends stamina.
		Do("stick MoveJoystick 0 3 0.5");
		Assert.InRange(fps.position.z, 6.5f, 7.5f);
		Assert.True(Stamina < 100);
		Do("button jump");
		Do("wait 0.9");
		Assert.True(fps.position.y > 4);
		Do("wait 2");
		Assert.Equal(1, fps.position.y, 1);
		// DeltaAngle keeps the turn positive even when the yaw wraps past 0/360.
		float yaw = fps.eulerAngles.y;
		Do("stick RotateJoystick 1 0 0.5");
		Assert.True(Mathf.DeltaAngle(yaw, fps.eulerAngles.y) > 10, "the rotate stick turns the player right");
		// The whole log goes into the failure message, so any exception text is shown.
		Assert.False(Play.Threw, string.Join("\n", Play.Log));
	}

	[Fact]
	public void StaminaDrainsRunningAndJumpingAndRefillsOnTheGround()
	{
		Join();
		// One second of running leaves 88–92 stamina, and one second standing refills it to 100.
		Do("stick MoveJoystick 0 3 1");
		Assert.InRange(Stamina, 88, 92);
		Do("wait 1");
		Assert.Equal(100, Stamina);
		Do("button jump");
		Do("wait 1");
		// One second after a jump from a full 100, stamina reads 54.
		Assert.Equal(54, Stamina);
		Do("wait 1.5");
		// Both copies are set so that the next jump spends the last of it. At 0, power_enough goes
		// false and blocks jumping until stamina regrows.
		health.PW = 5;
		health.PW_S = 5;
		Do("button jump");
		Do("wait 1");
		var motor = fps.GetComponent<CharacterMotor>();
		Assert.Equal(0, Stamina);
		Assert.False(motor.jumping.power_enough);
		Do("wait 1.8");
		Assert.True(Stamina > 0);
		Assert.True(motor.jumping.power_enough);
	}

	[Fact]
	public void ShotsHitTheWallAheadWithItsEffectAndTheOpponentWithBlood()
	{
		Join();
		// 0.86 s to the right puts the player on the wood panel's line of fire.
		Do("stick MoveJoystick 1 0 0.86");
		Do("hold mouse0 0.3");
		Assert.True(Ammo(0) < 30);
		var wood = Playing("wood_particle");
		// The effect sits on the panel's face at z 5.75, and the opponent is not hit through it.
		Assert.Equal(5.75, wood.transform.position.z, 2);
		Assert.InRange(wood.transform.position.x, -7, -1);
		Assert.Equal(100, host.Opponent.Health);

		// Reza's shot shows on its copy here: its muzzle flash, and blood where it hits.
		settings.OpponentFireSeconds = 10;
		Do("wait 0.1");
		Assert.True(reza.GetComponent<weapons_network>().weapons_muzzle[0].activeSelf);
		Assert.Contains(Play.Find<pool_manager>().blood, b => b.isPlaying && Vector3.Distance(b.transform.position, fps.position) < 1);

		// This undoes the sideways move and then closes to about 2 m from reza, where the blood
		// shows near z 10.
		Do("stick MoveJoystick -1 0 0.86");
		Do("stick MoveJoystick 0 1 2.57");
		Do("hold mouse0 0.02");
		Assert.True(host.Opponent.Health < 100);
		Assert.InRange(Playing("blood").transform.position.z, 9.5f, 10.5f);
	}

	[Fact]
	public void EachBodyPartTakesTheDamageItsTagGives()
	{
		Join();
		Do("stick MoveJoystick 0 1 2.57");
		var yaw = fps.GetComponent<MouseLook>();
		var pitch = link.soldier_anim.GetComponent<MouseLook>();
		// Reza's copy on this side. It is reset with the host's value so that each shot starts
		// from full health.
		var copy = reza.GetComponent<server_link>().Fps_Controller.GetComponent<player_health>();
		var parts = reza.GetComponentsInChildren<Transform>();
		// Aimed at the middle of what shows of each part from 2 m (the spread reaches 9 cm): the outer shoulder, the lower forearm and leg.
		var (outer, lower) = (new Vector3(-0.05f, 0, 0), new Vector3(0, -0.1f, 0));
		foreach (var (part, damage, off) in new[] { ("chest", 30, Vector3.zero), ("hips_part", 27, Vector3.zero), ("shoulder_l", 24, outer),
			("leg_r", 24, lower), ("forearm_l", 15, lower), ("shin_r", 15, Vector3.zero), ("head", 100, Vector3.zero) })
		{
			host.Opponent.Health = 100;
			copy.HP = 100;
			copy.HP_S = 100;
			// This is the vector from the camera to the aimed point. Yaw is measured from +z, so a
			// vector (1, 0, 1) gives atan2(1, 1) = 45°.
			var to = parts.First(t => t.name == part).position + off - shoot.cam.transform.position;
			yaw.nextRotX = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
			// Pitch is atan2 of the height over the horizontal distance, so a point 1 m up and 1 m
			// away gives 45°.
			pitch.nextRotY = Mathf.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg;
			// Half a second lets both MouseLooks settle on the new angles before firing.
			Do("wait 0.5");
			Do("hold mouse0 0.02");
			Do("wait 0.1");
			// The part name is in both tuples, so a failure shows which part gave the wrong
			// damage.
			Assert.Equal((part, damage), (part, 100 - host.Opponent.Health));
		}
		Do("wait 0.5");
		// Health is reset to 100 before each shot, so only the head shot's 100 damage kills.
		Assert.Equal(200 + 500 + 500, (int)shoot.money_S);
		Assert.True(Play.Shows("(HEAD SHOT !)"));
	}

	[Fact]
	public void TheOpponentDiesAndLaterItsShotsKillThePlayer()
	{
		// This signs the account in through the web server first, so the round's end has an
		// account to record to.
		Play.Web.Pages.Answer("/Products/black_and_white/login_v1_2.php", new System.Collections.Generic.Dictionary<string, string> {
			["action"] = "nhb_login", ["mail"] = "ali@example.com", ["mobile"] = "09120000009", ["name"] = "ali", ["pass"] = "1234" });
		// Each call reads the accounts at that moment, so values are compared before and after the
		// rounds.
		Func<GameWeb.Account> account = () => Play.Web.Pages.Accounts.Single(a => a.Mail == "ali@example.com");
		int score = account().TotalScore, kills = account().Kills;
		Join();
		Do("stick MoveJoystick 0 1 2");
		// One second of fire from 2 m kills reza and ends the round with black winning.
		Do("hold mouse0 1");
		Assert.Equal(0, host.Opponent.Health);
		Assert.True(Play.Shows("ali") && Play.Shows("reza"));
		Assert.Equal(1, server.players_toalInfo[0].kills);
		Assert.Contains((int)shoot.money_S, new[] { 500 + 500, 500 + 500 + 200 });
		Assert.Equal(5, shoot.round_star);
		// On death, reza's parts with rigidbodies go non-kinematic and its animation stops, which
		// lets the body fall.
		Assert.All(reza.GetComponentsInChildren<parent_viewID>().Where(p => p.GetComponent<Rigidbody>()), p => Assert.False(p.GetComponent<Rigidbody>().isKinematic));
		Assert.False(reza.GetComponent<server_link>().third_person.animation.enabled);
		Assert.Equal(Server.server_modes.finish, server.server_mode);
		Assert.True(Play.Shows("گروه سیاه برنده شد"));
		// The kill feed drops its line removeTimerAmount (4) seconds later.
		Assert.Contains(server.serverMessageEvents, m => m.Contains("reza"));
		Do("wait 5");
		// After 5 s, longer than the 4 s removal time, every feed line is empty.
		Assert.All(server.serverMessageEvents, m => Assert.Equal(string.Empty, m));

		// Next round reza fires every second, 30 a shot: the fourth kills.
		settings.OpponentFireSeconds = 1;
		// 16 s covers the break between rounds and enough of reza's one-second shots to kill.
		Do("wait 16");
		// The next round's start recorded the last one's stars and kill on star_record.php.
		Assert.Equal(score + 5, account().TotalScore);
		Assert.Equal(kills + 1, account().Kills);
		Assert.True(health.die);
		Assert.Equal(1, server.players_toalInfo[0].dies);
		Assert.Equal(1, host.Opponent.Kills);
		var dead = Camera.main;
		// The dead view moves Camera.main to camera_zoom, 3.7 m above the body and pitched
		// straight down at 90°.
		Assert.Equal(link.camera_zoom, dead.transform);
		Assert.Equal(fps.position.y + 3.7, dead.transform.position.y, 1);
		Assert.Equal(90, dead.transform.eulerAngles.x, 0);
		// The killer view points at the spot reza's link reports as killer_pos.
		var killer = link.camera_zoom.GetComponent<camera_ads>();
		Assert.True(killer.killer_show);
		Assert.Equal(reza.GetComponent<server_link>().killer_pos, killer.killer_pos);
	}

	[Fact]
	public void WeaponsSwitchReloadAndTheShopAndAmmoBoxServe()
	{
		Join(false);
		// Three seconds in, the countdown has begun. B and the selectWeapon button open the shop,
		// and the button at (20, 664) closes it.
		Do("wait 3");
		Do("key B");
		Assert.True(shoot.shopping);
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.x == 20 && c.rect.y == 664));
		Assert.False(shoot.shopping);
		Do("button selectWeapon");
		Assert.True(shoot.shopping);
		Do("wait 10");

		// Number keys map to slots in the weapon array: 2→3, 3→12, 4→13, 1→0.
		foreach (var (key, weapon) in new[] { ("2", 3), ("3", 12), ("4", 13), ("1", 0) })
		{
			Do("key " + key);
			Assert.Equal(weapon, shoot.weapon_num);
			Assert.True(shoot.weapons_obj[weapon].gameObject.activeSelf);
		}
		// Starting from weapon 0, changeWeapon cycles 3, 12, 13 and back to 0.
		foreach (var weapon in new[] { 3, 12, 13, 0 })
		{
			Do("button changeWeapon");
			Assert.Equal(weapon, shoot.weapon_num);
		}
		// Aiming in and out brings the camera and the weapon back to rest.
		var anim = link.soldier_anim.GetComponent<player_anim>();
		// neshane toggles aiming. A second press must restore both the camera and the weapon to
		// rest.
		Do("button neshane");
		Do("wait 0.5");
		Assert.NotEqual(anim.weapons_anims[0].weapon_pos_normal, anim.weapons[0].localPosition);
		Do("button neshane");
		Do("wait 0.5");
		Assert.Equal(anim.weapons_anims[0].cam_pos, anim.cam_handle4.localPosition);
		Assert.Equal(anim.weapons_anims[0].weapon_pos_normal, anim.weapons[0].localPosition);

		Do("stick MoveJoystick 1 0 0.86");
		// Half a second of fire spends 5 rounds. Reloading takes them from the 90 spare, giving 30
		// and 85.
		Do("hold mouse0 0.5");
		Assert.Equal(25, Ammo(0));
		Do("key r");
		Do("wait 1.2");
		Assert.Equal((30, 85), (Ammo(0), Spare(0)));

		// 0.6 s back brings the player onto the ammo box. Five seconds there fill the spare back
		// to 90.
		Do("stick MoveJoystick 0 -1 0.6");
		Assert.True(Play.Shows("در حال پر کردن مهمات"));
		Do("wait 5");
		Assert.Equal((30, 90), (Ammo(0), Spare(0)));
		Assert.True(Play.Shows("مهمات تکمیل می باشد"));
	}

	[Fact]
	public void TheShopSellsWhatTheMoneyCovers()
	{
		Join(false);
		Do("wait 3");
		Do("key B");
		// The item button is the control drawn just before its "$price" label.
		Func<int, GuiControl> item = price => GUI.Controls[GUI.Controls.FindIndex(c => c.text == "$" + price) - 1];
		// Before any kill the money covers none of these.
		Assert.All(new[] { 650, 800, 2700, 4750, 1250 }, p => Assert.False(item(p).enabled));
		Do("wait 10");
		Do("stick MoveJoystick 0 1 2");
		// Killing reza earns enough for the 650 and 800 items only.
		Do("hold mouse0 1");
		int money = shoot.money_S;
		Do("wait 8");
		Do("button selectWeapon");
		Assert.True(item(650).enabled && item(800).enabled);
		Assert.All(new[] { 1250, 1500, 2700, 3100, 4200, 4750, 5000, 5750 }, p => Assert.False(item(p).enabled));
		Do("click " + (GUI.Controls.IndexOf(item(650)) + 1));
		Assert.Equal(money - 650, (int)shoot.money_S);
		// Buying the 650 item puts weapon 4 in the first slot of row 1 and equips it. What is left
		// no longer covers 800.
		Assert.Equal(4, shoot.active_weapons[1, 0]);
		Assert.Equal(4, shoot.weapon_num);
		Assert.False(item(800).enabled);
	}

	[Fact]
	public void TheAmmoBoxFillsBothCarriedWeaponsOncePerRound()
	{
		Join();
		Do("stick MoveJoystick 1 0 0.86");
		var box = Play.Find<Ammo_Box>();
		Do("stick MoveJoystick 0 -1 0.6");
		// With both weapons full, the box only reports full_ammo and does not reload.
		Assert.True(box.full_ammo);
		Assert.False(box.reloading);
		Do("stick MoveJoystick 0 1 0.6");
		Do("hold mouse0 0.5");
		Do("key r");
		Do("wait 1.2");
		Do("key 2");
		Do("hold mouse0 0.4");
		// The rifle is reloaded to 30/85, and weapon 3 has fired 2 of its 12.
		Assert.Equal((30, 85, 10, 36), (Ammo(0), Spare(0), Ammo(3), Spare(3)));
		Do("stick MoveJoystick 0 -1 0.6");
		// red_width shrinks from 400 while the box fills.
		Assert.True(box.reloading && box.red_width < 400);
		Do("wait 5");
		// One visit fills both carried weapons.
		Assert.Equal((30, 90, 12, 36), (Ammo(0), Spare(0), Ammo(3), Spare(3)));
		Do("stick MoveJoystick 0 1 0.6");
		Do("stick MoveJoystick 0 -1 0.6");
		// Returning in the same round is refused with the "ammo for this round is used up"
		// message.
		Assert.True(box.not_allow);
		Assert.True(Play.Shows("مهمات این راند تمام شد"));
	}

	[Fact]
	public void TheAmmoBoxGoesOnReloadingWhenTheOpponentDies()
	{
		Join();
		var box = Play.Find<Ammo_Box>();
		// A grenade at reza (it leaves the hand after 1 s), then rifle shots at the wood panel and back into the box.
		Do("key 4");
		Do("key mouse0");
		Do("wait 1.1");
		Do("key 1");
		Do("stick MoveJoystick 1 0 0.86");
		Do("hold mouse0 0.3");
		Do("stick MoveJoystick 0 -1 0.6");
		// The grenade has not gone off yet while the box starts reloading.
		Assert.True(box.reloading && host.Opponent.Health == 100);
		Do("wait 2");
		Assert.Equal(0, host.Opponent.Health);
		// The opponent dying mid-reload does not stop the box.
		Assert.True(box.reloading);
	}

	[Fact]
	public void KnifeAndGrenadeHitAndTheOpponentsGrenadeIsWarnedOf()
	{
		Join();
		Do("stick MoveJoystick 0 1 3");
		Do("key 3");
		// From 3 m in, one knife stroke takes half of reza's health.
		Do("key mouse0");
		Do("wait 0.7");
		Assert.Equal(50, host.Opponent.Health);

		Do("stick MoveJoystick 0 -1 2.74");
		Do("key 4");
		Do("key mouse0");
		// The only grenade is spent on the throw.
		Assert.Equal(0, Ammo(13));
		Do("wait 3.9");
		// The blast comes between 3.9 and 4.2 s after the throw.
		Assert.Null(Playing("explosion"));
		Assert.Equal(50, host.Opponent.Health);
		Do("wait 0.3");
		Assert.True(Vector3.Distance(Playing("explosion").transform.position, reza.transform.position) < 10);
		Assert.Equal(0, host.Opponent.Health);
		Assert.True(Play.Shows("(GRENADE !)"));

		// Next round reza throws its grenade 1 s in: the warning shows until it goes off.
		settings.OpponentGrenadeSeconds = 1;
		Do("wait 19.4");
		// The rect at (482, 134) is the warning for reza's grenade. It is drawn until the blast
		// kills the player.
		Assert.True(Drawn(482, 134, 60, 80));
		Do("wait 2");
		Assert.True(health.die);
		Assert.False(Drawn(482, 134, 60, 80));
	}

	[Fact]
	public void AGrenadeBehindCoverDoesNoDamage()
	{
		Join();
		Do("stick MoveJoystick 1 0 0.86");
		Do("key 4");
		Do("key mouse0");
		Do("wait 4.5");
		var blast = Playing("explosion").transform.position;
		// Thrown from the panel's line, the grenade stops against the panel at z 5.3–5.75. It is
		// within 10 m of reza yet does no damage through the cover.
		Assert.InRange(blast.z, 5.3f, 5.75f);
		Assert.True(Vector3.Distance(blast, reza.transform.position) < 10);
		Assert.Equal(100, host.Opponent.Health);
	}

	[Fact]
	public void EachDeathCountsOnceHoweverManyHitsItTakes()
	{
		Join();
		Do("key 4");
		Do("key mouse0");
		Do("wait 4.5");
		Assert.Equal(0, host.Opponent.Health);
		// A grenade can hit several parts, yet the kill counts once on both the server's and the
		// host's tally, with one feed line.
		Assert.Equal((1, 1), (server.players_toalInfo[0].kills, host.Client.Kills));
		Assert.Equal(1000, (int)shoot.money_S);
		Assert.Single(GUI.Controls, c => c.text.Contains("GRENADE") && c.text.StartsWith("<b><color"));

		settings.OpponentGrenadeSeconds = 1;
		Do("wait 22");
		Assert.True(health.die);
		Assert.Equal((1, 1), (server.players_toalInfo[0].dies, host.Opponent.Kills));
		Assert.Single(GUI.Controls, c => c.text.Contains("GRENADE") && c.text.StartsWith("<b><color"));
	}

	[Fact]
	public void TheHudShowsHealthAmmoStaminaMoneyAndTheCrosshair()
	{
		Join();
		// The numbers drawn are health (20, 20), spare (50, 74), magazine (-5, 74), stamina (20,
		// 128) and money (20, 185).
		Assert.Equal(new[] { "100", "90", "30 /", "100", "0" }, new[] { Hud(20, 20), Hud(50, 74), Hud(-5, 74), Hud(20, 128), Hud(20, 185) });
		// The four crosshair bars sit around the screen centre.
		Assert.True(Drawn(499.5f, 350, 25, 12) && Drawn(538, 378, 12, 25) && Drawn(499.5f, 418, 25, 12) && Drawn(475, 378, 12, 25));

		Do("stick MoveJoystick 1 0 0.86");
		Do("hold mouse0 0.5");
		Assert.Equal("25 /", Hud(-5, 74));
		// The ammo bar's width is ammo × 120 / 30 − 120, so 25 rounds give 100 − 120 = −20.
		Assert.True(Drawn(186, 110, 25 * 120 / 30 - 120, 8));

		settings.OpponentFireSeconds = 10;
		Do("wait 0.1");
		Assert.Equal("70", Hud(20, 20));
		// The health bar uses the same form over 100, so 70 health gives 84 − 120 = −36. The
		// 200×120 rect is drawn after the hit.
		Assert.True(Drawn(186, 56, 70 * 120 / 100 - 120, 8));
		Assert.True(Drawn(412, 134, 200, 120));

		Do("stick MoveJoystick 0 3 1");
		// While running, the stamina label follows PW_S.
		Assert.Equal(Stamina.ToString(), Hud(20, 128));
		Assert.True(Stamina < 100);
	}
}
