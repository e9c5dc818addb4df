/*
 * Drives the game's network side from the menu's server list to the fall back to S0: joining the
 * hosts that Play.Join and Play.JoinTeam open in S2, switching teams, the round cycle up to the
 * tenth win, chat, the scoreboard, and leaving, lag or pausing. Each test works the screen through
 * Play.Run command strings (click, type, wait, key, button) and then checks the live Server
 * object, scene objects found by name and the GUI.Controls list. Opponents are hurt by sending the
 * shoot_to_player RPC directly. Host-side state such as wins, the password and the ping is changed
 * through MapScenes.Servers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The online count, servers, joining, teams, rounds, chat, the scoreboard and disconnects, through Host's
/// scene builders and GameServer.</summary>
public class NetworkTests
{
	/// <summary>
	/// Game type name handed to HostList, so the listing query asks only for this map's hosts.
	/// </summary>
	const string Anbar = "NHBServerGamesBlackAndWhiteSAnbar";
	/// <summary>
	/// Matches substrings, because labels combine a name or value with other text, as in "ali:
	/// salam ..." or "(0 / 10)".
	/// </summary>
	static bool Shown(string text) { return GUI.Controls.Any(c => c.text.Contains(text)); }
	static void Do(string command) { Play.Run(command); }

	[Fact]
	public void MenuListsEachMapsHostsWithCountsAndAFullOne()
	{
		// Registers an account straight through the login page, so the menu's sign-in below finds
		// it.
		Play.Web.Pages.Answer("/Products/black_and_white/login_v1_2.php", new Dictionary<string, string> {
			["action"] = "nhb_login", ["mail"] = "list@example.com", ["mobile"] = "09120000001", ["name"] = "lister", ["pass"] = "1234" });
		Play.Start();
		Do("wait 7");
		// Online players: the three maps' hosts summed, one fewer each (server itself): 3 x (1 + 1 + 2).
		Assert.Contains(GUI.Controls, c => c.kind == "Label" && c.rect.x == 704 && c.rect.y == 548 && c.text == "12");
		// The first text field takes the mail, and the last one takes the password; FindLastIndex
		// is zero-based, so +1 gives the control number "type" expects.
		Do("type " + Play.Control(c => c.kind == "TextField") + " list@example.com");
		Do("type " + (GUI.Controls.FindLastIndex(c => c.kind == "TextField") + 1) + " 1234");
		// The buttons are picked by position, because their captions are shaped text: the login
		// first, then the pages that lead to one map's host list.
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.y == 394));
		Do("wait 2");
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.y == 518));
		Do("wait 0.5");
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.y == 708));
		Do("wait 0.5");
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.x == 200 && c.rect.y == 200));
		Do("wait 0.5");
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.width == 500));
		Do("wait 0.5");
		// Each host row's join button sits at x 27. The third host holds 2 of 2 players, so its
		// join is disabled while the two hosts with 1 of 12 stay open.
		var joins = GUI.Controls.Where(c => c.kind == "Button" && c.rect.x == 27).ToList();
		Assert.Equal(new[] { true, true, false }, joins.Select(j => j.enabled));
		var players = GUI.Controls.Where(c => c.kind == "Label" && c.rect.x == 222).Select(c => c.text);
		var limits = GUI.Controls.Where(c => c.kind == "Label" && c.rect.x == 392).Select(c => c.text);
		Assert.Equal(new[] { "1", "1", "2" }, players);
		Assert.Equal(new[] { "12", "12", "2" }, limits);
		// Control picks the first join button, and that host is the one on port 31000, as the menu
		// details show afterwards.
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.x == 27));
		Do("wait 2");
		Assert.Equal("S2", Application.loadedLevelName);
		Assert.Equal(31000, GameObject.Find("menu_details").GetComponent<Menu_Details>().server_data.port);
	}

	[Fact]
	public void JoiningSpawnsThePlayerAndShowsTheOpponent()
	{
		// Join(0) connects to the first host as "ali"; "reza" is the remote player on team 2.
		var server = Play.Join(0);
		Assert.True(Network.isClient);
		Assert.True(server.real_player.networkView.isMine);
		Assert.Equal("ali", server.real_player.name);
		var opponent = GameObject.Find("reza");
		Assert.False(opponent.networkView.isMine);
		Assert.Equal(new[] { "ali", "reza" }, server.players_toalInfo.Select(p => p.playerName));
		Assert.Equal(2, server.players_toalInfo[1].playerGroup);
		Assert.Equal("ali@example.com", MapScenes.Servers.Current.Client.Mail);
		// The listing counts 3 connected on that host, and a port with no host returns an empty
		// list.
		Assert.Equal(3, MapScenes.Servers.HostList("127.0.0.1", 23466, Anbar)[0].connectedPlayers);
		Assert.Empty(MapScenes.Servers.HostList("127.0.0.1", 23500, Anbar));
	}

	[Fact]
	public void ProtectedHostRefusesAWrongPasswordAndTakesTheRightOne()
	{
		// Host 1 asks for a password, so the client stays unconnected until the right one is sent.
		var server = Play.Join(1);
		Assert.False(Network.isClient);
		int field = Play.Control(c => c.kind == "TextField");
		Do("click " + field);
		Do("type " + field + " 1111");
		Do("click " + Play.Control(c => c.kind == "Button"));
		Do("wait 0.5");
		Assert.False(Network.isClient);
		// After a refused password the typed text stays in the field, and the client still has no
		// connection.
		Assert.True(Shown("1111"));
		Do("type " + field + " " + MapScenes.Servers.Settings.Password);
		Do("click " + Play.Control(c => c.kind == "Button"));
		Do("wait 0.5");
		Assert.True(Network.isClient);
		Assert.NotNull(server.real_player);
	}

	[Fact]
	public void ChoosingAndChangingTeamSetsLayersAndSpawns()
	{
		var server = Play.JoinTeam(1);
		var link = server.real_player.GetComponent<server_link>();
		Assert.Equal(1, server.Group_player);
		// Team 1 puts the own controller on layer 15 with the black third-person material, and it
		// spawns at group one's first position.
		Assert.Equal(15, link.Fps_Controller.gameObject.layer);
		Assert.StartsWith("black_third", link.Third_personMesh.materials[1].name);
		var spawn = GameObject.Find("soldier_positions").GetComponent<soldier_positions>();
		Assert.Equal(spawn.soldierPositions_groupOne[0].position, server.real_player.localPosition);
		// Waits out the round's count down before the menu's team-change button (x 894) can be
		// used.
		Do("wait 14");
		Do("button menu");
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.x == 894));
		Do("wait 8");
		Assert.Equal(2, server.Group_player);
		Assert.Equal(16, link.Fps_Controller.gameObject.layer);
		Assert.Equal(1, server.players_toalInfo[1].playerGroup);
		// After the switch reza's entry reads group 1, and his body parts sit on layer 11.
		Assert.Equal(11, GameObject.Find("reza").GetComponentsInChildren<Rigidbody>()[0].gameObject.layer);
		Assert.Equal(spawn.soldierPositions_groupTwo[0].position, server.real_player.localPosition);
		Assert.False(Play.Threw, string.Join("\n", Play.Log));
	}

	[Fact]
	public void RoundsCountDownStartFinishAndEndAtTenWins()
	{
		var server = Play.JoinTeam(1);
		var host = MapScenes.Servers.Current;
		Do("wait 3");
		Assert.Equal(Server.server_modes.count_down, server.server_mode);
		Assert.Equal(1, server.round_number);
		Do("wait 10");
		Assert.Equal(Server.server_modes.start, server.server_mode);
		var shooter = server.real_player.networkView;
		var target = GameObject.Find("reza").networkView.viewID;
		// Four 30-point shots, 120 in all, end the round. The finish mode that follows shows this
		// is enough to kill reza.
		Action kill = () => { for (int i = 0; i < 4; i++) shooter.RPC("shoot_to_player", RPCMode.All, Vector3.zero, Vector3.zero, target, 30, 0); Do("wait 0.5"); };
		kill();
		Assert.Equal(Server.server_modes.finish, server.server_mode);
		Assert.Equal(1, server.groupOneWinners);
		// The kill pays the shooter 1000 money and counts as one kill in the player list.
		Assert.Equal(1000, server.real_player.GetComponent<server_link>().Fps_Controller.GetComponent<player_shoot>().money);
		Assert.Equal(1, server.players_toalInfo[0].kills);
		// Both the host's win record and the client's counter are set to 9, so the next round's
		// kill makes the tenth win, which ends the match.
		host.Wins[1] = 9;
		server.groupOneWinners = 9;
		Do("wait 17");
		Assert.Equal(2, server.round_number);
		kill();
		// After the end the server puts the players into advertisement mode: the camera tours the advert spots.
		Assert.Equal(Server.server_modes.advertisment, server.server_mode);
		Assert.Equal(10, server.groupOneWinners);
		Assert.True(server.next_btn.enable);
		// The advert camera's parent is what moves from spot to spot. Comparing its position 9 s
		// later shows the tour has moved on.
		var tour = GameObject.Find("cam_ads").transform.parent;
		Vector3 spot = tour.position;
		Do("wait 6");
		// The results are up 6 s after the end.
		Assert.True(server.show_result);
		Do("wait 3");
		Assert.NotEqual(spot, tour.position);
		Do("wait 5");
		// After the tour the wins reset to 0 and a new count down starts; 10 s later the player is
		// back at the team's spawn with the joysticks enabled again.
		Assert.Equal(0, server.groupOneWinners);
		Assert.Equal(Server.server_modes.count_down, server.server_mode);
		Do("wait 10");
		Assert.Equal(GameObject.Find("soldier_positions").GetComponent<soldier_positions>().soldierPositions_groupOne[0].position, server.real_player.localPosition);
		Assert.True(server.easy_joysticks.All(j => j.enable));
	}

	[Fact]
	public void ChatIsFilteredAndShown()
	{
		Play.JoinTeam(1);
		Do("wait 14");
		Do("button chat");
		Do("wait 0.3");
		// The second word goes through the chat filter and comes out as asterisks in the shown
		// line.
		Do("keyboard salam kir");
		Do("wait 0.1");
		Assert.True(Shown("ali: salam *** "));
	}

	[Fact]
	public void ScoreboardShowsTeamsWinsAndPing()
	{
		Play.JoinTeam(1);
		Do("wait 6");
		Do("key Tab");
		Assert.True(Shown("reza"));
		Assert.True(Shown("ali"));
		Assert.True(Shown("(0 / 10)"));
		// A label starting "60 " shows the ping on the scoreboard. Tab toggles the board, so the
		// second press removes it.
		Assert.Contains(GUI.Controls, c => c.text.StartsWith("60 "));
		Do("key Tab");
		Assert.DoesNotContain(GUI.Controls, c => c.text.StartsWith("60 "));
	}

	[Fact]
	public void LeavingAPingLimitAndPausingDisconnectGoBackToTheMenu()
	{
		// Leaving before choosing a team: the loading screen draws, and the map's advert tour ends with it.
		Play.Join(0);
		Do("button menu");
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.y == 683));
		Do("wait 0.02");
		Assert.Contains(GUI.Controls, c => c.background != null && c.background.name == "loading_bg");
		Do("wait 12");
		Assert.Equal("S0", Application.loadedLevelName);
		Assert.False(Play.Threw, string.Join("\n", Play.Log));

		var server = Play.JoinTeam(1);
		Do("key Tab");
		// The leave button at y 683 is reached from the scoreboard here. A chosen leave drops the
		// connection without setting the disconnect flag.
		Do("click " + Play.Control(c => c.kind == "Button" && c.rect.y == 683));
		Do("wait 2");
		Assert.Equal("S0", Application.loadedLevelName);
		Assert.False(Network.isClient);
		Assert.False(GameObject.Find("menu_details").GetComponent<Menu_Details>().disconnect);

		server = Play.JoinTeam(1);
		// A 500 ms ping breaks the limit, and within 27 s the client is back in S0. One more
		// second lets the menu draw its disconnect box at y 45.
		MapScenes.Servers.Settings.PingMs = 500;
		Do("wait 27");
		Assert.Equal("S0", Application.loadedLevelName);
		Do("wait 1");
		Assert.Contains(GUI.Controls, c => c.kind == "Box" && c.rect.y == 45);

		// Going to the background (Home, sleep) drops the connection too.
		Play.JoinTeam(1);
		// A pause also drops the connection. The disconnect box's text then carries " 60 ".
		Do("pause");
		Do("wait 3");
		Assert.Equal("S0", Application.loadedLevelName);
		Assert.Contains(GUI.Controls, c => c.kind == "Box" && c.rect.y == 45 && c.text.Contains(" 60 "));
		Assert.False(Play.Threw, string.Join("\n", Play.Log));
	}
}
