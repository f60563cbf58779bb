using UnityEngine;

public class MultiplayerScript : MonoBehaviour {
  
  // provides the local ip address to connect to
  private bool useNAT = false;
  private string ipAddress;
  private string port;

  public string playerName;
  public string serverNameForClient;

  // flags for the ui
  private bool iWantToSetupAServer;
  private bool iWantToConnectToAServer;

  private string titleMessage = "TitleMessage";
  private string connectToIP = "127.0.0.1";
  private int connectionPort = 8003;
  private int numberOfPlayers = 10;

  // ur server's name
  public string serverName = "DefaultServer";

  // connection window
  private Rect connectionWindowRect;
  private int connectionWindowWidth = 400;
  private int connectionWindowHeight = 280;

  private int leftIndent;
  private int topIndent;
  private int buttonHeight = 60;

  // server disconnect window
  private Rect serverDisWindowRect;
  private int serverDisWindowWidth = 300;
  private int serverDisWindowHeight = 150;

  private int serverDisWindowLeftIndent = 10;
  private int serverDisWindowTopIndent = 10;

  // client disconnect window
  private Rect clientDisWindowRect;
  private int clientDisWindowWidth = 300;
  private int clientDisWindowHeight = 170;

  private bool showDisconnectWindow;

  // chat window
  private Rect clientChatWindowRect;
  private int clientChatWindowWidth = 400;
  private int clientChatWindowHeight = 300;

  private int clientChatWindowTopIndent = 300;
  private int clientChatWindowLeftIndent = 10;

  private string[] chatLog = new string[10];
  private string message = "Insert words here";

  // program initialization
	void Start () {
    string tempServerName = PlayerPrefs.GetString( "ServerName" );
    // PlayerPrefs.GetString returns an empty string for a missing key, which selects the default
    // name.
    if ( tempServerName != string.Empty )
      serverName = tempServerName;
    else
      serverName = "Server";
    string tempPlayerName = PlayerPrefs.GetString( "PlayerName" );
    if ( tempPlayerName != string.Empty )
      playerName = tempPlayerName;
    else
      playerName = "Player";
	}
	
	// escape the disconnect window
	void Update () {
    if( Input.GetKeyDown( KeyCode.Escape ) ) {
      // The flag toggles in any state, but OnGUI shows the disconnect window only for a client.
      showDisconnectWindow = !showDisconnectWindow;
    }
	}

  void ConnectWindow( int windowID ) {
    GUILayout.Space(15);

    // Before we are connected to a server
    if( !iWantToSetupAServer && !iWantToConnectToAServer ) {

      // Prompt the user to setup a server
      if( GUILayout.Button( "Setup Server", GUILayout.Height( buttonHeight ) ) ) {
        iWantToSetupAServer = true;
      }

      GUILayout.Space(10);

      // Prompt the user to connect to a server
      if( GUILayout.Button( "Connect to Server", GUILayout.Height( buttonHeight ) ) ) {
        iWantToConnectToAServer = true;
      }

      GUILayout.Space(10);

      // Prompt the user to exit the game
      // note: not supportted for webplayrs
      if( !Application.isWebPlayer && !Application.isEditor ) {
        if( GUILayout.Button( "Exit", GUILayout.Height(buttonHeight) ) ) {
          Application.Quit();
        }
      }
    }
    if( iWantToSetupAServer ) {

      GUILayout.Label( "Enter Server name" );
      serverName = GUILayout.TextField( serverName );

      GUILayout.Space(5);

      GUILayout.Label( "Enter Server port number" );
      // The field is rebuilt from connectionPort every frame, and TryParse keeps the old port
      // whenever the text is not a number.
      if( int.TryParse( GUILayout.TextField( connectionPort.ToString() ), out int port ) ) connectionPort = port;

      GUILayout.Space(10);

      // Start up a server
      if( GUILayout.Button( "Start Server", GUILayout.Height(30) ) ) {
        // Allows up to numberOfPlayers (10) incoming connections on connectionPort, without NAT
        // punchthrough.
        Network.InitializeServer( this.numberOfPlayers, this.connectionPort, this.useNAT );
        PlayerPrefs.SetString("ServerName", serverName);
        iWantToSetupAServer = false;
      }

      // Cancel out the window
      if( GUILayout.Button("Back", GUILayout.Height(30) ) ) {
        iWantToSetupAServer = false;
      }
    }
    // connect to a server
    if( iWantToConnectToAServer ) {
      GUILayout.Label( "Enter Player Name" );
      playerName = GUILayout.TextField( playerName );

      GUILayout.Space(5);

      GUILayout.Label( "Enter IP Address" );
      connectToIP = GUILayout.TextField( connectToIP );

      GUILayout.Space(5);

      GUILayout.Label( "Enter Port number" );
      if( int.TryParse( GUILayout.TextField( connectionPort.ToString() ), out int port ) ) connectionPort = port;

      GUILayout.Space(5);

      if( GUILayout.Button( "Connect", GUILayout.Height(25) ) ) {
        if( playerName == string.Empty ) {
          playerName = "Player";
        }
        if( playerName != string.Empty ) {
          Network.Connect( connectToIP, connectionPort );
          PlayerPrefs.SetString("PlayerName", playerName);
        }
      }

      GUILayout.Space(5);

      if( GUILayout.Button("Back", GUILayout.Height(25)) ) {
        iWantToConnectToAServer = false;
      }
    }
  }

  // on server/client disconnect from handshake
  void OnDisconnectedFromServer() {
    // Reloading the current level resets every script, including this lobby state.
    Application.LoadLevel( Application.loadedLevel );
  }

  // if a player has disconnected
  void OnPlayerDisconnected( NetworkPlayer networkPlayer ) {
    // Removing the player's buffered RPCs stops later joiners from replaying that player's calls;
    // their network objects are then destroyed.
    Network.RemoveRPCs ( networkPlayer );
    Network.DestroyPlayerObjects( networkPlayer );
  }

  // tell a newly connected player the server name
  void OnPlayerConnected( NetworkPlayer networkPlayer ) {
    // Sent to this one player only, so the other clients are untouched.
    networkView.RPC( "TellPlayerServerName", networkPlayer, serverName );
  }

  // Client GUI window when disconnecting
  void ClientDisconnectWindow( int windowID ) {
    GUILayout.Label( "Connected to Server: " + serverName );
    // On a client, connections[0] is the server.
    GUILayout.Label( "Average Ping: " + Network.GetAveragePing( Network. connections[0] ) );

    GUILayout.Space(7);

    if( GUILayout.Button( "Disconnect", GUILayout.Height( 25 ) ) ) {
      Network.Disconnect();
    }

    GUILayout.Space(5);

    if( GUILayout.Button( "Return to game", GUILayout.Height( 25 ) ) ) {
      showDisconnectWindow = false;
    }
  }

  // Server GUI window
  void ServerDisconnectWindow( int windowID ) {
    GUILayout.Label( "Server Name: " + serverName );
    GUILayout.Label( "Number of Players connected: " + Network.connections.Length );

    // Guards the index, because connections is empty until a client joins.
    if( Network.connections.Length >= 1 ) {
      GUILayout.Label( "Average Ping: " + Network.GetAveragePing( Network.connections[0] ) );
    }
    if( GUILayout.Button( "Shutdown Server" ) ) {
      Network.Disconnect();
    }
  }  

  // chat window
  void ChatWindow( int windowID ) {
    
    // displat the chat log on screen
    for( int i = chatLog.Length - 1; i >= 0; i-- ) {
      // Walks from index 9 down to 0. Index 0 holds the newest message, so it is drawn last, at
      // the bottom.
      GUILayout.Label( chatLog[i] );
      GUILayout.Space( 5 );
    }

    // input field
    message = GUILayout.TextField( message );


    // if enter is pressed
    if( GUILayout.Button( "Send" ) || message.Contains("\n") ) {
      // AllBuffered makes late joiners replay the whole chat history, not just the last ten lines.
      networkView.RPC( "AddChatMessage", RPCMode.AllBuffered, playerName + ": " + message );
      message = string.Empty;
    }
  }

  // Network lobby GUI
  void OnGUI() {

    // When the game is started and no connection to a server etc has been established
    if( Network.peerType == NetworkPeerType.Disconnected ) {
      // Centers the window; on a 1920-pixel-wide screen, 960 - 200 = 760.
      leftIndent = Screen.width / 2 - connectionWindowWidth / 2;
      topIndent = Screen.height / 2 - connectionWindowHeight / 2;

      // Opens a dialog box for players to start server, connect to server etc
      connectionWindowRect = new Rect( leftIndent, topIndent, connectionWindowWidth, connectionWindowHeight );
      // Each window needs its own ID (0 to 3 here). A reused ID would make windows share state.
      connectionWindowRect = GUILayout.Window( 0, connectionWindowRect, ConnectWindow, titleMessage );
    }
    else {
      clientChatWindowRect = new Rect( clientChatWindowLeftIndent, clientChatWindowTopIndent,
          clientChatWindowWidth, clientChatWindowHeight );
      // The chat window shows for both server and client, whenever the peer is not disconnected.
      clientChatWindowRect = GUILayout.Window( 3, clientChatWindowRect, ChatWindow, string.Empty );
    }

    // When a server has been steup
    if( Network.peerType == NetworkPeerType.Server ) {

      // Opens a dialog box that allows the server admin to shutdown the (unity specific) network
      serverDisWindowRect = new Rect( serverDisWindowLeftIndent, serverDisWindowTopIndent,
          serverDisWindowWidth, serverDisWindowHeight);
      serverDisWindowRect = GUILayout.Window( 1, serverDisWindowRect, ServerDisconnectWindow, string.Empty );
    }

    // Established a connection with a network
    if( Network.peerType == NetworkPeerType.Client ) {
      if( showDisconnectWindow ) {
        clientDisWindowRect = new Rect( Screen.width / 2 - clientDisWindowWidth / 2, Screen.height / 2 - clientDisWindowHeight / 2,
            clientDisWindowWidth, clientDisWindowHeight );
        clientDisWindowRect = GUILayout.Window( 2, clientDisWindowRect, ClientDisconnectWindow, string.Empty );
      }
    }
  }

  // RPC calls
  [RPC]
  void TellPlayerServerName( string servername ) {
    serverName = servername;
  }

  [RPC]
  void AddChatMessage( string newMessage ) {
    // Shifting first frees slot 0. The oldest entry, at index 9, is dropped.
    BumpMessages();
    chatLog[0] = newMessage;
  }

  void BumpMessages() {
    // Copies from the end downward, so each entry moves before it is overwritten.
    for( int i = chatLog.Length - 1; i > 0; i-- ) {
      chatLog[i] = chatLog[i-1];
    }
  }
}
