// Stand-in for the game's master server and dedicated servers (not the real ones): the other side
// of Unity's legacy networking, run in the client's process as Network.Backend. The master answers
// host-list requests only at its own address (masters_v25.xml: 127.0.0.1, port 23466) and lists,
// for each of the menu's three map types, an open host, a password-protected host and a full one.
// Whatever the client sends in one frame is handled at the start of the next (Engine.FrameStarted),
// and all timing is game time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace GameServer
{
	/// <summary>The servers' settings; the environment can change the password and the ping.</summary>
	public class Settings
	{
		public string MasterIp = "127.0.0.1";
		public int MasterPort = 23466;
		/// <summary>The 4-digit password of each map's protected host (GAMESERVER_PASSWORD).</summary>
		public string Password = "1234";
		/// <summary>The ping the client measures, in ms (GAMESERVER_PING).</summary>
		public int PingMs = 60;
		/// <summary>Connection limit as the master reports it; the server counts as one connection.</summary>
		public int PlayerLimit = 13;
		public float WaitSeconds = 3, CountdownSeconds = 10, RoundSeconds = 240, FinishSeconds = 6, EndSeconds = 10;
		public int WinsToEnd = 10;
		public int OpponentHealth = 100;
		/// <summary>Seconds between the opponent's shots at the client's player in a round (GAMESERVER_FIRE); 0: it holds its fire.</summary>
		public float OpponentFireSeconds = 0;
		/// <summary>The damage each of its shots does (an ak47 in the chest).</summary>
		public int OpponentDamage = 30;
		/// <summary>Seconds into a round when the opponent throws its grenade (GAMESERVER_GRENADE); 0: it keeps it.</summary>
		public float OpponentGrenadeSeconds = 0;
		public string OpponentName = "reza";
		/// <summary>Living teammates the server counts in the client's team, with no objects of their own: while there are
		/// any, the client's death does not finish the round (its death camera runs on to the killer view).</summary>
		public int ClientTeammates = 0;
		public string[] GameTypes = { "NHBServerGamesBlackAndWhiteSAnbar", "NHBServerGamesBlackAndWhiteSHotel", "NHBServerGamesBlackAndWhiteSMaskoni" };

		public static Settings FromEnvironment()
		{
			var s = new Settings();
			var pass = Environment.GetEnvironmentVariable("GAMESERVER_PASSWORD");
			if (!string.IsNullOrEmpty(pass)) s.Password = pass;
			if (int.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_PING"), out int ping)) s.PingMs = ping;
			if (float.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_FIRE"), NumberStyles.Float, CultureInfo.InvariantCulture, out float fire)) s.OpponentFireSeconds = fire;
			if (float.TryParse(Environment.GetEnvironmentVariable("GAMESERVER_GRENADE"), NumberStyles.Float, CultureInfo.InvariantCulture, out float throwAt)) s.OpponentGrenadeSeconds = throwAt;
			return s;
		}
	}

	public class Backend : INetworkBackend
	{
		public readonly Settings Settings;
		public readonly List<GameHost> Hosts = new List<GameHost>();
		/// <summary>The host the client is connected to, or null.</summary>
		public GameHost Current { get; private set; }
		readonly List<Action> inbox = new List<Action>();
		readonly List<KeyValuePair<int, Action>> outbox = new List<KeyValuePair<int, Action>>();

		public Backend(Settings settings = null)
		{
			Settings = settings ?? Settings.FromEnvironment();
			int port = 31000;
			foreach (var type in Settings.GameTypes)
			{
				Hosts.Add(new GameHost(this, type, port++, null, false));
				Hosts.Add(new GameHost(this, type, port++, Settings.Password, false));
				Hosts.Add(new GameHost(this, type, port++, null, true));
			}
			Engine.FrameStarted += Tick;
		}

		// ---- master server ----
		public HostData[] HostList(string masterIp, int masterPort, string gameType)
		{
			if (masterIp != Settings.MasterIp || masterPort != Settings.MasterPort) return new HostData[0];
			return Hosts.Where(h => h.GameType == gameType).Select(h => h.Data()).ToArray();
		}

		// ---- connection ----
		public NetworkConnectionError Connect(string ip, int port, string password)
		{
			var host = Hosts.FirstOrDefault(h => ip == "127.0.0.1" && h.Port == port);
			if (host == null) return NetworkConnectionError.ConnectionFailed;
			if (Current != null) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			if (host.Full) return NetworkConnectionError.TooManyConnectedPlayers;
			if (host.Password != null && password != host.Password) return NetworkConnectionError.InvalidPassword;
			Current = host;
			host.Join();
			return NetworkConnectionError.NoError;
		}

		public void Disconnect()
		{
			if (Current == null) return;
			Current.Leave();
			Current = null;
			inbox.Clear();
			Send(() => Network.Disconnected(NetworkDisconnection.Disconnected));
		}

		public void RPC(NetworkView view, string name, RPCMode mode, object[] args)
		{
			var host = Current;
			var id = view.viewID;
			inbox.Add(() => { if (host == Current) host.Receive(id, name, args); });
		}

		public void Instantiated(UnityEngine.Object prefab, NetworkView view, Vector3 position, Quaternion rotation, int group)
		{
			var host = Current;
			var id = view != null ? view.viewID : NetworkViewID.unassigned;
			inbox.Add(() => { if (host == Current) host.Instantiated(prefab, id); });
		}

		/// <summary>No other client is connected to receive the client's buffered calls, so nothing is kept.</summary>
		public void RemoveRPCs(NetworkPlayer player) { }
		public int Ping(NetworkPlayer player) { return Settings.PingMs; }

		// ---- frames ----
		/// <summary>Runs the action at the start of a later frame (delay 0: the next one the server handles).</summary>
		internal void Send(Action action, int delayFrames = 0)
		{
			outbox.Add(new KeyValuePair<int, Action>(Time.frameCount + delayFrames, action));
		}

		void Tick()
		{
			if (Network.Backend != this) return;
			var work = inbox.ToList();
			inbox.Clear();
			foreach (var a in work) a();
			foreach (var h in Hosts) h.Tick();
			while (true)
			{
				int i = outbox.FindIndex(m => m.Key <= Time.frameCount);
				if (i < 0) break;
				var a = outbox[i].Value;
				outbox.RemoveAt(i);
				try { a(); } catch (Exception e) { Engine.LogException(e); }
			}
		}
	}
}
