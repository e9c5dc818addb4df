// Stand-in for one of the game's dedicated servers (not the real one): the server side of the RPCs
// in src/Server.cs for the one client of this process, and one opponent kept in the team other than
// the client's. The opponent does not move: its copy on the client is a remote copy of
// the prefab the client Network.Instantiate'd, the server keeps its health from the client's
// shoot_to_player calls, and what its own client would send (player_setLayer, first_pos,
// player_relife, client_ready, player_die, and, when the settings ask, its shots and its grenade)
// the server sends in its name. Rounds: waiting, countdown, start, finish when a team has no
// living player, end at ten wins with advertisement mode until the reset, reset.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameServer
{
	public enum Mode { Waiting, CountDown, Start, Finish, End }

	public class GameHost
	{
		public class Player
		{
			public NetworkPlayer Net;
			public NetworkViewID View;
			public string Name = "", Mail = "";
			public int Group, Pose, Health, Kills, Dies;
			public bool Alive, InBattle;
		}

		readonly Backend backend;
		Settings S { get { return backend.Settings; } }
		public readonly string GameType, Password;
		public readonly int Port, PlayerLimit;
		readonly int idlePlayers;
		int nextPlayerIndex = 1;
		public readonly Player Opponent;
		public Player Client { get; private set; }
		public Mode Mode { get; private set; }
		public int Round { get; private set; }
		public readonly int[] Wins = new int[3];
		float modeEnds, roundStarted, nextShot;
		bool grenadeThrown;
		NetworkViewID serverView;

		internal GameHost(Backend backend, string gameType, int port, string password, bool full)
		{
			this.backend = backend;
			GameType = gameType; Port = port; Password = password;
			Opponent = new Player { Net = new NetworkPlayer(nextPlayerIndex++), Name = S.OpponentName, Group = 2, Health = S.OpponentHealth };
			// A full host is a small room (two players) that has its two.
			PlayerLimit = full ? 3 : S.PlayerLimit;
			idlePlayers = full ? 1 : 0;
		}

		IEnumerable<Player> Players { get { return Client != null ? new[] { Opponent, Client } : new[] { Opponent }; } }
		int ConnectedPlayers { get { return 1 + Players.Count() + idlePlayers; } }
		public bool Full { get { return ConnectedPlayers >= PlayerLimit; } }
		int Count(int group) { return Players.Count(p => p.Group == group); }
		int InPlay(int group) { return Players.Count(p => p.Group == group && p.InBattle && p.Alive) + (Client != null && Client.Group == group ? S.ClientTeammates : 0); }

		public HostData Data()
		{
			return new HostData {
				ip = new[] { "127.0.0.1" }, port = Port,
				passwordProtected = Password != null, connectedPlayers = ConnectedPlayers, playerLimit = PlayerLimit
			};
		}

		// ---- connection ----
		internal void Join()
		{
			int index = nextPlayerIndex++;
			var c = Client = new Player { Net = new NetworkPlayer(index) };
			backend.Send(() => { if (Client == c) Network.Connected(index); });
		}

		internal void Leave()
		{
			Client = null;
			if (Mode != Mode.Waiting) { Mode = Mode.Waiting; Engine.Log("GameServer " + Port + ": waiting for players"); }
		}

		/// <summary>Calls an [RPC] on the client's object with that view id.</summary>
		void ToClient(NetworkViewID view, string name, params object[] args)
		{
			var c = Client;
			backend.Send(() => { if (Client == c && c != null) Network.Deliver(NetworkView.Find(view), name, args); });
		}
		void ToServerView(string name, params object[] args) { ToClient(serverView, name, args); }

		// ---- what the client sends ----
		internal void Instantiated(UnityEngine.Object prefab, NetworkViewID view)
		{
			Client.View = view;
			// The opponent's player, as Network.Instantiate on its client made it: a copy of the same prefab it owns.
			var c = Client;
			backend.Send(() => {
				if (Client != c) return;
				var copy = Network.InstantiateFor(Opponent.Net, prefab, new Vector3(100000, 100000, 100000), Quaternion.identity, 0);
				Opponent.View = (copy as Component ?? ((GameObject)copy).transform).GetComponent<NetworkView>().viewID;
			});
		}

		internal void Receive(NetworkViewID view, string name, object[] a)
		{
			var c = Client;
			switch (name)
			{
				case "player_exist":
					serverView = view;
					c.Name = (string)a[0];
					c.View = (NetworkViewID)a[1];
					ToServerView("send_client_info");
					// One frame later, when the opponent's copy has started: its buffered calls and its info.
					backend.Send(SendOpponent, 1);
					break;
				case "recive_client_info":
					c.Mail = (string)a[2];
					break;
				case "client_group_req":
					GroupRequest((int)a[0]);
					break;
				case "client_change_req":
					ChangeRequest((int)a[0]);
					break;
				case "client_ready":
					if ((NetworkViewID)a[0] == c.View && c.Group != 0 && Mode == Mode.CountDown) { c.InBattle = true; c.Alive = true; }
					break;
				case "player_die":
					var killer = Players.FirstOrDefault(p => p.View == (NetworkViewID)a[0]);
					var slain = Players.FirstOrDefault(p => p.View == (NetworkViewID)a[1]);
					if (slain != null) Died(slain, killer);
					break;
				case "shoot_to_player":
					if ((NetworkViewID)a[2] == Opponent.View && view == c.View) Hit(Opponent, c, (int)a[3], (int)a[4]);
					break;
			}
		}

		void SendOpponent()
		{
			var o = Opponent;
			if (o.Group != 0)
			{
				ToClient(o.View, "player_setLayer", o.Group, o.Name);
				ToClient(o.View, "first_pos", SpawnPoint(o));
			}
			ToClient(serverView, "new_playerInfo", Client.Net, o.Net, o.View, o.Group, o.Name, o.Kills, o.Dies, o.InBattle);
			ToServerView("server_info", Count(1), Count(2), Wins[1], Wins[2]);
			ToServerView("amar_battlePlayers", InPlay(1), InPlay(2));
		}

		void GroupRequest(int group)
		{
			var c = Client;
			if (c.Group != 0 || (group != 1 && group != 2) || Count(group) > Count(3 - group))
			{
				ToServerView("server_group_res", 0, 0, Count(1), Count(2), 0, Round);
				return;
			}
			c.Group = group;
			c.Pose = FreePose(c);
			int remaining = Mode == Mode.Start ? Mathf.CeilToInt(modeEnds - Time.time) : 0;
			ToServerView("server_group_res", group, c.Pose, Count(1), Count(2), remaining, Round);
			ToServerView("amar_groupCounts", Count(1), Count(2));
			if (Mode == Mode.Waiting) { modeEnds = Time.time + S.WaitSeconds; ToServerView("watting_mode", 0, InPlay(1), InPlay(2)); }
			else if (Mode == Mode.CountDown) ToServerView("countDown_mode", Round);
		}

		void ChangeRequest(int group)
		{
			var c = Client;
			if (c.Group == 0 || group == c.Group || (group != 1 && group != 2))
			{
				ToServerView("server_change_res", 0, 0, Count(1), Count(2));
				return;
			}
			// The client's own change kills its player (player_setLayer_die); the opponent changes too, the same way.
			c.Group = group;
			c.Alive = c.InBattle = false;
			var o = Opponent;
			if (o.Group == group)
			{
				o.Group = 3 - group;
				o.Pose = FreePose(o);
				o.Alive = o.InBattle = false;
			}
			c.Pose = FreePose(c);
			ToServerView("server_change_res", group, c.Pose, Count(1), Count(2));
			if (o.Group != 3 - c.Group) return;
			ToClient(o.View, "player_setLayer_die", o.Group, Count(1), Count(2));
			ToClient(serverView, "player_die", o.View, o.View, 0);
		}

		void Hit(Player target, Player shooter, int damage, int killState)
		{
			if (!target.Alive) return;
			target.Health -= damage;
			if (target.Health > 0) return;
			target.Health = 0;
			// What the opponent's client sends when its player_health reaches zero.
			ToClient(serverView, "player_die", shooter.View, target.View, killState);
			Died(target, shooter);
		}

		void Died(Player slain, Player killer)
		{
			if (!slain.Alive && !slain.InBattle) return;
			slain.Alive = slain.InBattle = false;
			if (killer != null && killer != slain) { killer.Kills++; slain.Dies++; }
			ToServerView("amar_battlePlayers", InPlay(1), InPlay(2));
		}

		// ---- the opponent's fire, as its own client's player_shoot and grenade_alert send it ----
		/// <summary>With OpponentGrenadeSeconds set, the opponent throws its one grenade that long into a round; with
		/// OpponentFireSeconds set, it fires at the client's player that often. It turns to the client's player first (its
		/// copy's controller follows its cube follower's rotation); a shot shows on the copy by the cube follower's z scale
		/// (1.002 while the trigger is down, then 1.001) and hits unless a wall is in the way.</summary>
		void OpponentFights()
		{
			Player o = Opponent, c = Client;
			bool throws = S.OpponentGrenadeSeconds > 0 && !grenadeThrown && Time.time >= roundStarted + S.OpponentGrenadeSeconds;
			bool fires = S.OpponentFireSeconds > 0 && Time.time >= nextShot;
			if (!o.Alive || !c.Alive || !(throws || fires)) return;
			var them = NetworkView.Find(o.View);
			var me = NetworkView.Find(c.View);
			if (!them || !me) return;
			Vector3 from = them.GetComponentInChildren<CharacterController>().transform.position;
			Vector3 at = me.GetComponentInChildren<CharacterController>().transform.position;
			var cube = them.transform.Find("cube_follower");
			cube.localRotation = Quaternion.LookRotation(new Vector3(at.x - from.x, 0, at.z - from.z));
			if (throws)
			{
				grenadeThrown = true;
				ToClient(o.View, "change_weapon_alert", 13);
				ToClient(o.View, "grenade");
				backend.Send(() => GrenadeExplodes(c, them, me), Mathf.RoundToInt(3.9f / Engine.FrameTime));
			}
			if (!fires) return;
			nextShot = Time.time + S.OpponentFireSeconds;
			cube.localScale = new Vector3(cube.localScale.x, cube.localScale.y, 1.002f);
			backend.Send(() => { if (cube) cube.localScale = new Vector3(cube.localScale.x, cube.localScale.y, 1.001f); }, 10);
			RaycastHit hit;
			if (Physics.Linecast(from, at, out hit) && hit.collider.transform.root == me.transform)
				ToClient(o.View, "shoot_to_player", from, hit.point, c.View, S.OpponentDamage, 0);
		}

		/// <summary>Its grenade's explosion, 3.9 s after the throw (1 s to let go, a 3 s fuse) while the client's copy of the
		/// grenade lies where it landed: grenade_alert's 70 damage to each of the client's colliders within 10 m that the line
		/// from the grenade meets first, so cover shields them.</summary>
		void GrenadeExplodes(Player c, NetworkView them, NetworkView me)
		{
			if (Client != c || Mode != Mode.Start || !c.Alive || !them || !me) return;
			var thrower = them.GetComponentsInChildren<MonoBehaviour>(true).FirstOrDefault(m => m.GetType().Name == "grenade2");
			var grenade = thrower ? thrower.GetType().GetField("grenade_obj").GetValue(thrower) as Transform : null;
			if (!grenade) return;
			Vector3 at = grenade.position;
			RaycastHit hit;
			foreach (var part in Physics.OverlapSphere(at, 10).Where(p => p.transform.root == me.transform))
				if (Physics.Linecast(at, part.transform.position, out hit) && hit.collider.transform.root == me.transform)
					ToClient(Opponent.View, "shoot_to_player", at, hit.point, c.View, 70, 2);
		}

		int FreePose(Player p) { return Players.Count(o => o != p && o.Group == p.Group); }

		Vector3 SpawnPoint(Player p)
		{
			// The opponent's client takes its spawn point from the same scene the client has.
			var positions = GameObject.Find("soldier_positions");
			var script = positions ? positions.GetComponent("soldier_positions") : null;
			var field = script?.GetType().GetField(p.Group == 1 ? "soldierPositions_groupOne" : "soldierPositions_groupTwo");
			var list = field?.GetValue(script) as Transform[];
			return list != null && p.Pose < list.Length ? list[p.Pose].position : Vector3.zero;
		}

		// ---- rounds ----
		internal void Tick()
		{
			if (Client == null || serverView == NetworkViewID.unassigned) return;
			bool teams = Count(1) > 0 && Count(2) > 0;
			switch (Mode)
			{
				case Mode.Waiting:
					if (!teams) modeEnds = Time.time + S.WaitSeconds;
					else if (Time.time >= modeEnds) CountDown();
					break;
				case Mode.CountDown:
					if (!teams) Mode = Mode.Waiting;
					else if (Time.time >= modeEnds) StartRound();
					break;
				case Mode.Start:
					int one = InPlay(1), two = InPlay(2);
					if (!teams) Mode = Mode.Waiting;
					else if (one == 0 || two == 0) Finish(one == two ? 0 : one == 0 ? 2 : 1);
					else if (Time.time >= modeEnds) Finish(0);
					else OpponentFights();
					break;
				case Mode.Finish:
					if (Time.time >= modeEnds) { if (teams) CountDown(); else Mode = Mode.Waiting; }
					break;
				case Mode.End:
					if (Time.time >= modeEnds) Reset();
					break;
			}
		}

		void CountDown()
		{
			Mode = Mode.CountDown;
			Round++;
			modeEnds = Time.time + S.CountdownSeconds;
			foreach (var p in Players) { p.InBattle = false; p.Alive = p.Group != 0; }
			ToServerView("countDown_mode", Round);
			// The opponent's client: enable_character (player_relife, first_pos) and client_ready.
			var o = Opponent;
			o.Health = S.OpponentHealth;
			o.InBattle = true;
			ToClient(o.View, "player_relife");
			ToClient(o.View, "first_pos", SpawnPoint(o));
			ToClient(serverView, "client_ready", o.View);
		}

		void StartRound()
		{
			Mode = Mode.Start;
			modeEnds = Time.time + S.RoundSeconds;
			foreach (var p in Players) p.Alive = p.InBattle;
			roundStarted = Time.time;
			nextShot = Time.time + S.OpponentFireSeconds;
			grenadeThrown = false;
			ToServerView("start_mode", InPlay(1), InPlay(2));
		}

		void Finish(int winner)
		{
			if (winner != 0) Wins[winner]++;
			if (winner != 0 && Wins[winner] >= S.WinsToEnd)
			{
				Mode = Mode.End;
				modeEnds = Time.time + S.EndSeconds;
				ToServerView("end_mode", winner);
				// The pause between matches: the players watch the adverts until the reset.
				ToServerView("advertisment_mode", InPlay(1), InPlay(2));
			}
			else
			{
				Mode = Mode.Finish;
				modeEnds = Time.time + S.FinishSeconds;
				ToServerView("finish_mode", winner);
			}
		}

		void Reset()
		{
			Wins[1] = Wins[2] = 0;
			Round = 0;
			ToServerView("reset_mode");
			ToServerView("server_info", Count(1), Count(2), Wins[1], Wins[2]);
			Mode = Mode.Waiting;
			modeEnds = Time.time + S.WaitSeconds;
		}
	}
}
