// The example host: it does the engine host's part for the game's scripts and no more. It builds each scene in code
// (art is a blank placeholder: objects carry no sprites), reads commands from standard input and runs frames.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class Host
{
	/// <summary>
	/// One sixtieth of a second, about 0.0167, passed to each Engine.Step as that frame's
	/// Time.deltaTime.
	/// </summary>
	public const float Frame = 1 / 60f;

	string _mode;
	/// <summary>
	/// Stays null in lobby mode, so Run ticks nothing there; in any other mode Build sets a new
	/// tree.
	/// </summary>
	IBehavior _tree;

	public static void Main(string[] args)
	{
		// With no arguments the brawl scene is built; "xml" only reads the file named by the
		// second argument into an IReader and writes it to the file named by the third, with no
		// scene and no command loop.
		string mode = args.Length > 0 ? args[0] : "brawl";
		if(mode == "xml") {
			IReader reader = new IReader();
			new XmlFileSerializer().Read(reader, args[1]);
			new XmlFileSerializer().Write(reader, args[2]);
			return;
		}
		Host host = new Host(mode);
		// Commands run until standard input ends or a script calls Application.Quit, which sets
		// quitRequested.
		string line;
		while(!Application.quitRequested && (line = Console.ReadLine()) != null) host.Command(line);
	}

	public Host(string mode)
	{
		_mode = mode;
		// Reset clears the scene, input, prefs, network state and pending requests before the
		// first Build.
		Engine.Reset();
		Build();
	}

	public void Command(string line)
	{
		// For "axis Horizontal 0.5", words[0] is "axis", rest is "Horizontal 0.5" and last is 10,
		// so the axis name is "Horizontal" and its value 0.5; names may hold spaces because only
		// the last space splits them.
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		int last = rest.LastIndexOf(' ');
		switch(words[0]) {
			// A key already held gives no new key-down; key-downs last until the end of the next
			// Step.
			case "down": Input.SetKey(rest, true); break;
			case "up": Input.SetKey(rest, false); break;
			case "axis": Input.SetAxis(rest.Substring(0, last), float.Parse(rest.Substring(last + 1))); break;
			case "run": Run(int.Parse(rest)); break;
			case "gizmos":
				Engine.DrawGizmos();
				foreach(var gizmo in Gizmos.drawn) Console.WriteLine("wire cube " + gizmo);
				break;
			case "print": Print(); break;
			// The click applies to a button with exactly that text during the next frame's OnGUI,
			// then EndFrame clears it.
			case "click": GUILayout.click = rest; break;
			// "type 0 hello world" puts "hello world" in the first text field drawn in the next
			// frame.
			case "type": GUILayout.typed[int.Parse(words[1])] = rest.Substring(words[1].Length).Trim(); break;
			case "join": Console.WriteLine("player " + Network.AddPlayer() + " joined"); break;
			case "leave": Network.RemovePlayer(new NetworkPlayer(int.Parse(rest))); break;
			case "spawn":
				// Only the lobby scene makes a SpawnPoint.
				SpawnScript spawn = GameObject.Find("SpawnPoint").GetComponent<SpawnScript>();
				// The clone's NetworkViews are owned by the named remote player rather than this
				// peer.
				Network.InstantiateFor(new NetworkPlayer(int.Parse(rest)), spawn.player, spawn.transform.position, spawn.transform.rotation);
				break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	// loads the mode's scene
	void Build()
	{
		// Every mode other than "lobby" builds the brawl scene.
		if(_mode == "lobby") {
			Lobby();
		} else {
			_tree = new UntilFail(new PrintBehavior("root", true));
			_tree.SetObject(Brawl());
		}
		// Awake reaches the scripts built here at once; their Start waits for the first Step.
		Engine.Awake();
	}

	// frames of 1/60 s; the behavior tree is ticked each frame until it ends; a level load builds the scene again
	public void Run(int frames)
	{
		for(int i = 0; i < frames && !Application.quitRequested; ++i) {
			// The tree is ticked before the engine step, and once it reports Finished it is never
			// ticked again.
			if(_tree != null && !_tree.Finished()) _tree.Tick();
			Engine.Step(Frame);
			// Any requested level rebuilds the same mode's scene; the request is reset first so
			// one load rebuilds once.
			if(Application.levelRequested >= 0) {
				Application.levelRequested = -1;
				Engine.Clear();
				Build();
			}
		}
	}

	void Print()
	{
		// Only root objects get a line; components in children, such as the pillow's emitter, are
		// counted under their root.
		foreach(GameObject go in Engine.scene.Where(o => o.transform.parent == null)) {
			string line = go.name + " " + go.transform.position;
			Health health = go.GetComponent<Health>();
			if(health != null) line += " health " + health.currentHealth;
			StateMachineComponent fsm = go.GetComponent<StateMachineComponent>();
			if(fsm != null) line += " state " + fsm.GetCurrentState();
			PlayerController player = go.GetComponent<PlayerController>();
			if(player != null) line += " attacking " + player.GetAttacking();
			ParticleEmitter[] emitters = go.GetComponentsInChildren<ParticleEmitter>();
			if(emitters.Length > 0) line += " particles " + emitters.Sum(e => e.emitted);
			Console.WriteLine(line);
		}
		// Network state and GUI controls are printed only in lobby mode.
		if(_mode != "lobby") return;
		Console.WriteLine("peer " + Network.peerType + ", " + Network.connections.Length + " connected");
		foreach(string control in GUILayout.drawn) Console.WriteLine("  " + control);
	}

	public static GameObject Make(string name, GameObject parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		// Without a parent the position is in world space; z is always 0.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static void Box(GameObject go, float centerY, float width, float height)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		// The box is offset up by centerY from the object's origin and scaled by its world scale
		// when tested for overlap.
		box.center = new Vector2(0, centerY);
		box.size = new Vector2(width, height);
	}

	// OObjectController with a sprite and a ground collider, ActionComponent, Health and a body box
	static GameObject Brawler(GameObject go, float health)
	{
		OObjectController controller = go.AddComponent<OObjectController>();
		controller.sprite = Make("Sprite", go, 0, 0);
		controller.groundCollider = Make("GroundCollider", go, 0, 0);
		Box(controller.groundCollider, 0, 1, 0.5f);
		go.AddComponent<ActionComponent>();
		go.AddComponent<Health>().maxHealth = health;
		// The body box is centered 1 up and 2 tall, so it spans from the object's origin to 2
		// above it.
		Box(go, 1, 1, 2);
		return go;
	}

	// a template of a frog-like enemy, with its hammer under the sprite
	public static GameObject Enemy(string name)
	{
		GameObject enemy = Make(name, null, 0, 0);
		enemy.tag = "Enemy";
		enemy.AddComponent<Frog>();
		enemy.AddComponent<StateMachineComponent>();
		enemy.AddComponent<AIDataComponent>();
		GameObject hammer = Make("Hammer", Brawler(enemy, 3).GetComponent<OObjectController>().sprite, 0.3f, 0.5f);
		hammer.tag = "Weapon";
		hammer.AddComponent<Hammer>();
		Box(hammer, 0, 1.6f, 1);
		// Taking the enemy and its children out of the live scene keeps the template from running;
		// only clones act.
		Engine.Prefab(enemy);
		return enemy;
	}

	// returns the blackboard object
	public static GameObject Brawl()
	{
		GameObject blackboard = Make("AIBlackboard", null, 0, 0);
		blackboard.AddComponent<Blackboard>();

		GameObject player = Make("Player", null, -2, -2);
		player.tag = "Player";
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.joystick = Joystick.One;
		controller.input = new PlayerInput();
		controller.jumpVel = 6;
		controller.moveVel = 4;
		controller.pillow = Make("Pillow", Brawler(player, 10).GetComponent<OObjectController>().sprite, 0.5f, 0.8f);
		controller.pillow.AddComponent<Pillow>();
		Box(controller.pillow, 0, 1, 1);
		Make("Particles", controller.pillow, 0, 0).AddComponent<ParticleEmitter>();

		GameObject frog = Enemy("Frog");
		EnemySpawner spawner = Make("EnemySpawner", null, 0, 0).AddComponent<EnemySpawner>();
		spawner.frog = frog.transform;
		spawner.johnMadden = Enemy("JohnMadden").transform;

		GameObject island = Make("Island", null, 0, 3);
		island.AddComponent<ActionComponent>();
		island.AddComponent<IslandFloat>();

		// The one frog present at the start is a clone of the template at (3, -2).
		Object.Instantiate(frog, new Vector3(3, -2, 0), Quaternion.identity);
		return blackboard;
	}

	public static void Lobby()
	{
		GameObject lobby = Make("Lobby", null, 0, 0);
		lobby.AddComponent<MultiplayerScript>();
		lobby.AddComponent<NetworkView>();

		GameObject ground = Make("Ground", null, 0, -0.5f);
		// Layer 8 gives the ground mask 1 << 8 = 256 for the player's ground check.
		ground.layer = 8;
		Box(ground, 0, 20, 1);

		GameObject player = Make("NetworkPlayer", null, 0, 0);
		player.AddComponent<NetworkView>();
		player.AddComponent<Rigidbody2D>();
		Box(player, 0.5f, 1, 1);
		SidescrollerControl control = player.AddComponent<SidescrollerControl>();
		control.groundCheck = Make("GroundCheck", player, 0, 0).transform;
		control.whatIsGround = 1 << ground.layer;
		player.AddComponent<MovementNetworkScript>();
		// The player exists only as a template until a spawn command or script instantiates it.
		Engine.Prefab(player);

		Make("SpawnPoint", null, 0, 0).AddComponent<SpawnScript>().player = player;
	}
}
