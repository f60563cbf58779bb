// Stand-in for the Unity engine's legacy networking, written from what src/ calls. No game server is rebuilt: this peer
// runs in one process, what it sends to the others is printed and recorded, and the host plays the remote players.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client }

	public enum RPCMode { All, AllBuffered }

	public class RPC : Attribute { }

	public readonly record struct NetworkPlayer(int id)
	{
		public override string ToString() => id.ToString();
	}

	public class NetworkView : Component
	{
		internal NetworkPlayer owner = Network.player;

		public bool isMine => owner == Network.player;

		// calls the method on this object's scripts too
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Engine.SendToObject(gameObject, name, args);
			Network.Send(owner, name + "(" + string.Join(", ", args) + ") to " + mode, mode == RPCMode.AllBuffered);
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			Network.Send(owner, name + "(" + string.Join(", ", args) + ") to player " + target, false);
		}
	}

	public static class Network
	{
		public static NetworkPeerType peerType;
		public static readonly NetworkPlayer player = new NetworkPlayer(0);
		public static NetworkPlayer[] connections = new NetworkPlayer[0];
		public static List<string> sent = new List<string>();
		public static List<(NetworkPlayer sender, string call)> buffered = new List<(NetworkPlayer, string)>();
		static int lastId;

		internal static void Send(NetworkPlayer sender, string call, bool buffer)
		{
			Debug.Log("sent " + call);
			sent.Add(call);
			if(buffer) buffered.Add((sender, call));
		}

		public static void InitializeServer(int connections, int listenPort, bool useNat)
		{
			peerType = NetworkPeerType.Server;
			Engine.SendToScene("OnServerInitialized");
		}

		// the server is connections[0]
		public static void Connect(string host, int remotePort)
		{
			peerType = NetworkPeerType.Client;
			connections = new[] { new NetworkPlayer(++lastId) };
			Engine.SendToScene("OnConnectedToServer");
		}

		public static void Disconnect()
		{
			peerType = NetworkPeerType.Disconnected;
			connections = new NetworkPlayer[0];
			Engine.SendToScene("OnDisconnectedFromServer");
		}

		// all peers are in this process
		public static int GetAveragePing(NetworkPlayer player) => 0;

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) =>
			InstantiateFor(player, prefab, position, rotation);

		// for the host: instantiates on behalf of owner
		public static Object InstantiateFor(NetworkPlayer owner, Object prefab, Vector3 position, Quaternion rotation)
		{
			Object clone = Object.Instantiate(prefab, position, rotation, go => {
				foreach(NetworkView view in go.GetComponentsInChildren<NetworkView>()) view.owner = owner;
			});
			Send(owner, "Instantiate " + prefab.name, true);
			return clone;
		}

		// for the host: a remote player joins
		public static NetworkPlayer AddPlayer()
		{
			NetworkPlayer joined = new NetworkPlayer(++lastId);
			connections = connections.Append(joined).ToArray();
			Engine.SendToScene("OnPlayerConnected", joined);
			return joined;
		}

		// for the host: a remote player leaves
		public static void RemovePlayer(NetworkPlayer left)
		{
			connections = connections.Where(c => c != left).ToArray();
			Engine.SendToScene("OnPlayerDisconnected", left);
		}

		public static void RemoveRPCs(NetworkPlayer player) { buffered.RemoveAll(b => b.sender == player); }

		public static void DestroyPlayerObjects(NetworkPlayer player)
		{
			foreach(NetworkView view in Engine.scene.SelectMany(o => o.components.OfType<NetworkView>()).Where(v => v.owner == player).ToArray())
				Object.Destroy(view.gameObject);
		}
	}
}
