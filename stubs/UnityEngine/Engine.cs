// Stand-in for the Unity engine: the frame loop the host drives, and the engine's services that src/ calls
// (input, time, random, log, camera, screen, application, gizmos, player prefs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// for the host: the live scene and its frames
	public static class Engine
	{
		public static List<GameObject> scene = new List<GameObject>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		// one frame: Awake, Start, the bodies and triggers, Update, OnGUI; what is made during it takes part from the next
		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Awake();
			GameObject[] objects = scene.ToArray();
			foreach(MonoBehaviour script in Scripts(objects).Where(s => s.awoken && !s.started && s.enabled)) {
				script.started = true;
				Send(script, "Start");
			}
			Physics2D.Step(objects);
			foreach(MonoBehaviour script in Scripts(objects).Where(s => s.started && s.enabled)) Send(script, "Update");
			GUILayout.drawn.Clear();
			foreach(MonoBehaviour script in Scripts(objects).Where(s => s.started && s.enabled)) Send(script, "OnGUI");
			GUILayout.EndFrame();
			Input.down.Clear();
		}

		// sends Awake to the live scripts that have not had it, as loading a scene does
		public static void Awake() { Awake(scene.ToArray()); }

		internal static void Awake(IEnumerable<GameObject> objects)
		{
			foreach(MonoBehaviour script in Scripts(objects).Where(s => !s.awoken)) {
				script.awoken = true;
				Send(script, "Awake");
			}
		}

		// the scripts of the objects still alive, at the moment each is reached
		static IEnumerable<MonoBehaviour> Scripts(IEnumerable<GameObject> objects) =>
			objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());

		// calls the script's method of that name, if it has one; what it throws is logged, as the engine does
		internal static void Send(MonoBehaviour script, string message, params object[] args)
		{
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke(script, method.GetParameters().Length == 0 ? null : args);
			} catch(TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}

		internal static void SendToObject(GameObject go, string message, params object[] args)
		{
			foreach(MonoBehaviour script in Scripts(new[] { go })) Send(script, message, args);
		}

		internal static void SendToScene(string message, params object[] args)
		{
			foreach(MonoBehaviour script in Scripts(scene.ToArray())) Send(script, message, args);
		}

		// sends OnDrawGizmos; what is drawn is in Gizmos.drawn
		public static void DrawGizmos()
		{
			Gizmos.drawn.Clear();
			SendToScene("OnDrawGizmos");
		}

		// a template (prefab): out of the live scene, its clones are in it
		public static void Prefab(GameObject go)
		{
			scene.Remove(go);
			foreach(Transform child in go.transform.children) Prefab(child.gameObject);
		}

		// destroys the scene, as loading a level does
		public static void Clear()
		{
			foreach(GameObject go in scene.ToArray()) Object.Destroy(go);
			touching.Clear();
		}

		// a new run: the scene, input, prefs, network and requests all cleared
		public static void Reset()
		{
			Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.axes.Clear();
			PlayerPrefs.prefs.Clear();
			Network.Disconnect();
			Network.buffered.Clear();
			Network.sent.Clear();
			Application.quitRequested = false;
			Application.levelRequested = -1;
		}

		// sends OnTriggerEnter2D to both sides of each pair of boxes that begins to overlap
		internal static void Triggers(BoxCollider2D[] boxes)
		{
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for(int i = 0; i < boxes.Length; ++i)
				for(int j = i + 1; j < boxes.Length; ++j)
					if(boxes[i].Overlaps(boxes[j]) && now.Add((boxes[i], boxes[j])) && !touching.Contains((boxes[i], boxes[j]))) {
						SendToObject(boxes[i].gameObject, "OnTriggerEnter2D", boxes[j]);
						SendToObject(boxes[j].gameObject, "OnTriggerEnter2D", boxes[i]);
					}
			touching = now;
		}
	}

	// keys, buttons and axes by name, whose state the host sets
	public static class Input
	{
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetKey(string name, bool pressed)
		{
			if(!pressed) held.Remove(name);
			else if(held.Add(name)) down.Add(name);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static bool GetKeyDown(string name) => down.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
		public static bool GetKey(string name) => held.Contains(name);
		public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0;
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width = 800, height = 600;
	}

	// the orthographic main camera, looking at the origin
	public class Camera
	{
		public static Camera main = new Camera();
		public float orthographicSize = 5;
		public Vector3 position = new Vector3(0, 0, -10);

		public Vector3 ViewportToWorldPoint(Vector3 point)
		{
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3(position.x + (2 * point.x - 1) * halfWidth, position.y + (2 * point.y - 1) * orthographicSize, position.z + point.z);
		}
	}

	// Quit and LoadLevel are recorded for the host to act on
	public static class Application
	{
		public static readonly bool isEditor = false, isWebPlayer = false;
		public static int loadedLevel;
		public static bool quitRequested;
		public static int levelRequested = -1;

		public static void Quit() { quitRequested = true; }
		public static void LoadLevel(int level) { levelRequested = level; }
	}

	// what is drawn is recorded for the host to print
	public static class Gizmos
	{
		public static Color color;
		public static List<(Color color, Vector3 center, Vector3 size)> drawn = new List<(Color, Vector3, Vector3)>();

		public static void DrawWireCube(Vector3 center, Vector3 size) { drawn.Add((color, center, size)); }
	}

	// kept for the run
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static string GetString(string key) => prefs.TryGetValue(key, out string value) ? value : "";
		public static void SetString(string key, string value) { prefs[key] = value; }
	}
}
