// Stand-in for Unity's legacy networking (Network, MasterServer, NetworkView and their value
// types). The other side (master server and game server) is whatever Network.Backend holds;
// with none, host lists are empty and connecting fails. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RPCMode { Server, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }
	public enum NetworkDisconnection { Disconnected = 19 }
	public enum NetworkConnectionError
	{
		NoError = 0, InvalidPassword = 23, ConnectionFailed = 15, TooManyConnectedPlayers = 18,
		AlreadyConnectedToServer = 16, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2,
		EmptyConnectTarget = -4
	}
	public enum MasterServerEvent { HostListReceived = 4 }
	public enum NetworkPeerType { Disconnected, Client = 2, Connecting }
	public enum NetworkStateSynchronization { Off, ReliableDeltaCompressed }

	public struct NetworkPlayer
	{
		internal int index;
		public NetworkPlayer(int index) { this.index = index; }
		public string ipAddress { get { return "127.0.0.1"; } }
		public int port { get { return 25000 + index; } }
		public string externalIP { get { return ipAddress; } }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object o) { return o is NetworkPlayer p && p.index == index; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id;
		internal int ownerIndex;
		public NetworkViewID(int id, NetworkPlayer owner) { this.id = id; ownerIndex = owner.index; }
		public static NetworkViewID unassigned { get { return new NetworkViewID(); } }
		public bool isMine { get { return ownerIndex == Network.player.index; } }
		public NetworkPlayer owner { get { return new NetworkPlayer(ownerIndex); } }
		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
		public override bool Equals(object o) { return o is NetworkViewID v && v.id == id; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return "AllocatedID: " + id; }
	}

	public struct NetworkMessageInfo { }

	public class HostData
	{
		public int connectedPlayers, playerLimit, port;
		public string[] ip = new string[0];
		public bool passwordProtected;
	}

	public class NetworkView : Behaviour
	{
		public NetworkViewID viewID;
		public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
		public bool isMine { get { return viewID.isMine; } }
		public NetworkPlayer owner { get { return viewID.owner; } }

		public void RPC(string name, RPCMode mode, params object[] args) { Network.SendRPC(this, name, mode, args); }
		public static NetworkView Find(NetworkViewID id)
		{
			return Engine.Objects.SelectMany(g => g.components).OfType<NetworkView>().FirstOrDefault(v => !v.destroyed && v.viewID == id);
		}
	}

	/// <summary>The other side of the legacy networking: the master server and the game server.
	/// Calls come in as the client makes them; the backend answers through Network.Connected,
	/// Network.Disconnected and Network.Deliver, at the time it chooses.</summary>
	public interface INetworkBackend
	{
		/// <summary>The hosts registered for a game type at the master server ip:port (empty when no master answers there).</summary>
		HostData[] HostList(string masterIp, int masterPort, string gameType);
		/// <summary>Starts a connection; an error fails it at once, otherwise the backend calls Network.Connected later.</summary>
		NetworkConnectionError Connect(string ip, int port, string password);
		/// <summary>The client closes its connection (Network.Disconnect or CloseConnection to the server).</summary>
		void Disconnect();
		void RPC(NetworkView view, string name, RPCMode mode, object[] args);
		void Instantiated(Object prefab, NetworkView view, Vector3 position, Quaternion rotation, int group);
		void RemoveRPCs(NetworkPlayer player);
		int Ping(NetworkPlayer player);
	}

	public static class Network
	{
		public static INetworkBackend Backend;
		static int nextViewId = 1;
		/// <summary>The server's player (index 0); clients get 1 and up.</summary>
		public static readonly NetworkPlayer ServerPlayer = new NetworkPlayer(0);
		public static NetworkPlayer player { get; internal set; }
		public static NetworkPeerType peerType { get; internal set; }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		public static NetworkPlayer[] connections { get { return peerType == NetworkPeerType.Client ? new[] { ServerPlayer } : new NetworkPlayer[0]; } }
		public static string natFacilitatorIP = "127.0.0.1";
		public static int natFacilitatorPort = 50005;

		/// <summary>For Host and tests: a fresh start, not connected, with this backend (or none).</summary>
		public static void Reset(INetworkBackend backend)
		{
			Backend = backend;
			player = new NetworkPlayer(0);
			peerType = NetworkPeerType.Disconnected;
			instantiated.Clear();
			MasterServer.Reset();
		}

		public static NetworkConnectionError Connect(HostData host) { return Connect(host, ""); }
		public static NetworkConnectionError Connect(HostData host, string password)
		{
			return Connect(host.ip.FirstOrDefault() ?? "", host.port, password);
		}
		/// <summary>Starts connecting; the result comes later as OnConnectedToServer or OnFailedToConnect.</summary>
		public static NetworkConnectionError Connect(string ip, int port, string password)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToServer;
			if (string.IsNullOrEmpty(ip)) return NetworkConnectionError.EmptyConnectTarget;
			var error = Backend == null ? NetworkConnectionError.ConnectionFailed : Backend.Connect(ip, port, password ?? "");
			if (error != NetworkConnectionError.NoError)
			{
				peerType = NetworkPeerType.Disconnected;
				Engine.Log("Failed to connect to " + ip + ":" + port + ": " + error);
				Engine.Broadcast("OnFailedToConnect", error);
			}
			else peerType = NetworkPeerType.Connecting;
			return NetworkConnectionError.NoError;
		}

		/// <summary>Called by the backend once a connection is accepted: this player's index and OnConnectedToServer.</summary>
		public static void Connected(int playerIndex)
		{
			player = new NetworkPlayer(playerIndex);
			peerType = NetworkPeerType.Client;
			Engine.Broadcast("OnConnectedToServer");
		}
		/// <summary>Called by the backend when the connection ends (closed here or lost).</summary>
		public static void Disconnected(NetworkDisconnection why)
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			peerType = NetworkPeerType.Disconnected;
			Engine.Broadcast("OnDisconnectedFromServer", why);
		}

		public static NetworkConnectionError InitializeServer(int connections, int port, bool useNat) { return NetworkConnectionError.CreateSocketOrThreadFailure; }
		public static bool HavePublicAddress() { return false; }
		public static NetworkViewID AllocateViewID() { return AllocateViewID(player); }
		/// <summary>A new view id owned by the given player (the backend uses it for other players' objects).</summary>
		public static NetworkViewID AllocateViewID(NetworkPlayer owner) { return new NetworkViewID(nextViewId++ + owner.index * 100000, owner); }

		/// <summary>Instantiates here with new view ids owned by this player and tells the server.</summary>
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			var copy = InstantiateFor(player, prefab, position, rotation, group);
			var go = copy as GameObject ?? ((Component)copy).gameObject;
			Backend?.Instantiated(prefab, go.GetComponent<NetworkView>(), position, rotation, group);
			return copy;
		}

		/// <summary>Instantiates an object another player created over the network: its views get ids owned by that player.</summary>
		public static Object InstantiateFor(NetworkPlayer owner, Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			var copy = Object.Instantiate(prefab, position, rotation);
			var go = copy as GameObject ?? ((Component)copy).gameObject;
			foreach (var view in go.GetComponentsInChildren<NetworkView>(true))
			{
				view.viewID = AllocateViewID(owner);
			}
			instantiated.Add(go);
			return copy;
		}
		static readonly List<GameObject> instantiated = new List<GameObject>();

		internal static void SendRPC(NetworkView view, string name, RPCMode mode, object[] args)
		{
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered) Deliver(view, name, args);
			if (peerType == NetworkPeerType.Client) Backend?.RPC(view, name, mode, args.ToArray());
		}

		/// <summary>Runs the [RPC] method of that name on the view's object, filling a trailing NetworkMessageInfo.</summary>
		public static void Deliver(NetworkView view, string name, object[] args)
		{
			if (!view) return;
			foreach (var mb in view.gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				var m = Engine.FindMethod(mb.GetType(), name);
				if (m == null || m.GetCustomAttributes(typeof(RPC), true).Length == 0) continue;
				var ps = m.GetParameters();
				var a = args.ToList();
				if (ps.Length == a.Count + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo))
					a.Add(new NetworkMessageInfo());
				Engine.Call(mb, name, a.ToArray());
				return;
			}
			Engine.Log("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + view.name + "'");
		}

		/// <summary>On a client the only connection is the server's: closing it disconnects (OnDisconnectedFromServer follows).</summary>
		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			if (peerType != NetworkPeerType.Disconnected && target == ServerPlayer) Disconnect();
		}
		public static void Disconnect() { Disconnect(200); }
		public static void Disconnect(int timeout)
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			if (Backend != null) Backend.Disconnect();
			else Disconnected(NetworkDisconnection.Disconnected);
		}
		public static void RemoveRPCs(NetworkPlayer p) { Backend?.RemoveRPCs(p); }
		/// <summary>Destroys here the objects that player created with Network.Instantiate.</summary>
		public static void DestroyPlayerObjects(NetworkPlayer p)
		{
			foreach (var go in instantiated.ToList())
			{
				if (!go) { instantiated.Remove(go); continue; }
				var view = go.GetComponent<NetworkView>();
				if (view != null && view.owner == p) { instantiated.Remove(go); Object.Destroy(go); }
			}
		}
		public static int GetAveragePing(NetworkPlayer p) { return peerType == NetworkPeerType.Client && Backend != null ? Backend.Ping(p) : -1; }
	}

	/// <summary>Host lists come from Network.Backend for the address in ipAddress/port, one frame after the request.</summary>
	public static class MasterServer
	{
		public static string ipAddress = "127.0.0.1";
		public static int port = 23466;
		static HostData[] hosts = new HostData[0];
		static string pendingType;

		static MasterServer() { Engine.FrameStarted += Answer; }

		static void Answer()
		{
			if (pendingType == null) return;
			var type = pendingType;
			pendingType = null;
			hosts = Network.Backend?.HostList(ipAddress, port, type) ?? new HostData[0];
			if (hosts.Length > 0) Engine.Broadcast("OnMasterServerEvent", MasterServerEvent.HostListReceived);
		}

		public static void RequestHostList(string gameType) { pendingType = gameType; }
		public static HostData[] PollHostList() { return hosts; }
		public static void ClearHostList() { hosts = new HostData[0]; }
		internal static void Reset() { hosts = new HostData[0]; pendingType = null; }
		public static void RegisterHost(string gameType, string gameName, string comment = "") { }
	}
}
