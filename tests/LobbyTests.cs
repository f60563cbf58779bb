/*
 * Drives the lobby scene through a Host using text commands ("type", "click", "down", "axis",
 * "spawn", "leave") and frame runs. Results are checked through GUILayout.drawn, Network.sent,
 * Network.buffered, Network.connections and PlayerPrefs. The helpers run an extra frame after
 * input, because clicks and key presses take effect on the next frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The lobby scene, run through the example host.
public class LobbyTests
{
	/// <summary>
	/// xUnit creates a new instance per test, so each test gets its own host.
	/// </summary>
	Host host = new Host("lobby");

	void Click(string text, params string[] typed)
	{
		// Fields are typed by index before the click, and one frame is run so the click is
		// handled.
		for(int i = 0; i < typed.Length; ++i) host.Command("type " + i + " " + typed[i]);
		host.Command("click " + text);
		host.Run(1);
	}

	void Type(int field, string text)
	{
		host.Command("type " + field + " " + text);
		host.Run(1);
	}

	MultiplayerScript Lobby() { return GameObject.Find("Lobby").GetComponent<MultiplayerScript>(); }

	GameObject[] Players() { return Engine.scene.Where(o => o.name == "NetworkPlayer").ToArray(); }

	void StartServer()
	{
		Click("Setup Server");
		// Field 0 takes the server name and field 1 the port.
		Click("Start Server", "MyServer", "9000");
		host.Run(1);
	}

	void Connect(string name)
	{
		Click("Connect to Server");
		Click("Connect", name);
		host.Run(1);
	}

	[Fact]
	public void StartServerSavesTheNameAndShowsTheServerWindowUntilShutdown()
	{
		StartServer();
		Assert.Equal(NetworkPeerType.Server, Network.peerType);
		Assert.Equal("MyServer", PlayerPrefs.GetString("ServerName"));
		Assert.Contains("Server Name: MyServer", GUILayout.drawn);
		Assert.Contains("Number of Players connected: 0", GUILayout.drawn);
		Assert.True(Players().Single().GetComponent<NetworkView>().isMine);
		Click("Shutdown Server");
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
	}

	[Fact]
	public void BackReturnsAndExitQuits()
	{
		Click("Setup Server");
		// An empty port field shows 8003 after the next frame. A non-numeric "80a" below is
		// replaced the same way.
		Type(1, "");
		Assert.Contains("[Start Server]", GUILayout.drawn);
		host.Run(1);
		Assert.Contains("field 1: 8003", GUILayout.drawn);
		Click("Back");
		host.Run(1);
		Assert.Contains("[Connect to Server]", GUILayout.drawn);
		Assert.DoesNotContain("[Start Server]", GUILayout.drawn);
		Click("Exit");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void ConnectWithAnEmptyNameIsPlayerAndEscapeTogglesTheClientWindow()
	{
		Click("Connect to Server");
		Type(2, "80a");
		Assert.Contains("[Connect]", GUILayout.drawn);
		host.Run(1);
		Assert.Contains("field 2: 8003", GUILayout.drawn);
		// An empty name is saved as "Player".
		Connect("");
		Assert.Equal(NetworkPeerType.Client, Network.peerType);
		Assert.Equal("Player", PlayerPrefs.GetString("PlayerName"));
		Assert.True(Players().Single().GetComponent<NetworkView>().isMine);
		Assert.DoesNotContain("[Disconnect]", GUILayout.drawn);
		host.Command("down Escape");
		host.Run(1);
		Assert.Contains("[Disconnect]", GUILayout.drawn);
		Assert.Contains("Average Ping: 0", GUILayout.drawn);
		Click("Return to game");
		host.Run(1);
		Assert.DoesNotContain("[Disconnect]", GUILayout.drawn);
	}

	[Fact]
	public void SendPutsTheMessageAtTheBottomOfTheChatLog()
	{
		Connect("Ann");
		Click("Send", "hello");
		Click("Send", "again");
		host.Run(1);
		// The four lines above field 0 are each message followed by a blank line, with the newest
		// one last.
		int field = GUILayout.drawn.IndexOf("field 0: ");
		Assert.Equal(new[] { "Ann: hello", "", "Ann: again", "" }, GUILayout.drawn.GetRange(field - 4, 4));
		Assert.Contains("AddChatMessage(Ann: again) to AllBuffered", Network.sent);
	}

	[Fact]
	public void DisconnectReloadsTheLevelWithTheSavedNames()
	{
		StartServer();
		Click("Shutdown Server");
		Connect("Ann");
		MultiplayerScript before = Lobby();
		host.Command("down Escape");
		host.Run(1);
		Click("Disconnect");
		host.Run(1);
		// Compares with == rather than Assert.Null, so the engine's Object equality decides
		// whether the old lobby counts as gone after the reload.
		Assert.True(before == null);
		Assert.Equal("MyServer", Lobby().serverName);
		Assert.Equal("Ann", Lobby().playerName);
		Assert.Empty(Players());
	}

	[Fact]
	public void RemotePlayerIsToldTheServerNameAndLeavesNothingBehind()
	{
		StartServer();
		NetworkPlayer remote = Network.AddPlayer();
		// The server sends its name to a joining player right away, before that player spawns.
		Assert.Contains("TellPlayerServerName(MyServer) to player " + remote, Network.sent);
		host.Command("spawn " + remote);
		host.Run(1);
		Assert.Equal(2, Players().Length);
		Assert.Contains(Network.buffered, b => b.sender == remote);
		host.Command("leave " + remote);
		Assert.True(Players().Single().GetComponent<NetworkView>().isMine);
		// When a player leaves, its buffered calls and its connection are removed, leaving only
		// the local player.
		Assert.DoesNotContain(Network.buffered, b => b.sender == remote);
		Assert.Empty(Network.connections);
	}

	[Fact]
	public void OwnerSendsItsMovesAndAnotherPlayersCopyStops()
	{
		StartServer();
		host.Command("spawn " + Network.AddPlayer());
		host.Run(1);
		GameObject mine = Players()[0], theirs = Players()[1];
		// Sent messages are cleared, and a frame with no input sends nothing.
		Network.sent.Clear();
		host.Run(1);
		Assert.Empty(Network.sent);
		host.Command("axis Horizontal 1");
		host.Run(2);
		// Two frames of input produce exactly one UpdateMovement carrying the current position.
		// The remote copy stays at x 0 with no Rigidbody2D and its scripts disabled.
		Assert.Equal(new[] { "UpdateMovement(" + mine.transform.position + ", " + mine.transform.rotation + ") to AllBuffered" }, Network.sent);
		Assert.Null(theirs.GetComponent<Rigidbody2D>());
		Assert.False(theirs.GetComponent<MovementNetworkScript>().enabled);
		Assert.False(theirs.GetComponent<SidescrollerControl>().enabled);
		Assert.Equal(0, theirs.transform.position.x);
	}

	[Fact]
	public void SidescrollerMovesAndJumpsOncePerPressFromTheGround()
	{
		Connect("Ann");
		Rigidbody2D body = Players().Single().GetComponent<Rigidbody2D>();
		host.Command("axis Horizontal -1");
		host.Command("axis Jump 1");
		host.Run(1);
		Assert.Equal(-10, body.velocity.x);
		float jump = body.velocity.y;
		// The jump impulse is 700 times one frame's length. Holding Jump, or pressing it again
		// after a release, leaves velocity.y unchanged, so no second impulse is added.
		Assert.Equal(700 * Host.Frame, jump, 3);
		host.Run(1);
		Assert.Equal(jump, body.velocity.y);
		host.Command("axis Jump 0");
		host.Run(1);
		host.Command("axis Jump 1");
		host.Run(1);
		Assert.Equal(jump, body.velocity.y);
	}
}
