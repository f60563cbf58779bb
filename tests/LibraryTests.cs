/*
 * Tests for the engine library: behavior trees that repeat until a child fails, the XML tree
 * writer and reader, type checks and singletons, 2D bounding boxes, a link-driven state machine,
 * joystick input names and scaling, timed action lanes, and easing. Engine, Console, Input and
 * Recorder.log are static and shared by every test, so each test either resets them or clears what
 * it reads. Engine.Step advances simulated time, which is what moves queued actions forward.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Status = IBehavior.Status;

// The library parts and the rules the game rests on.
public class LibraryTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this resets the shared engine state before
	/// each one.
	/// </summary>
	public LibraryTests() { Engine.Reset(); }

	[Fact]
	public void UntilFailRepeatsPrintBehaviorUntilItFails()
	{
		Host host = new Host("brawl");
		StringWriter output = new StringWriter();
		TextWriter stdout = System.Console.Out;
		// Console output is captured here to read what PrintBehavior prints, and the finally block
		// restores it even when a run throws.
		System.Console.SetOut(output);
		try {
			host.Run(2);
			host.Command("down Space");
			host.Run(1);
			host.Command("down F");
			host.Run(3);
		} finally {
			System.Console.SetOut(stdout);
		}
		string[] lines = output.ToString().Split('\n').Where(l => l.StartsWith("PrintBehavior")).ToArray();
		// Substring(14, ...) skips the 13-letter "PrintBehavior" plus one separator, leaving the
		// phase name up to '('. The expected list holds two full Startup-to-Shutdown cycles, so
		// the loop restarted its child.
		Assert.Equal(new[] { "Startup", "Update", "Update", "Update", "Shutdown", "Startup", "Update", "Shutdown" },
			lines.Select(l => l.Substring(14, l.IndexOf('(') - 14)));
		Assert.All(lines, l => Assert.EndsWith("Owner = AIBlackboard", l.Trim()));
	}

	[Fact]
	public void TickCancelResetAndFailBehavior()
	{
		UntilFail fail = new UntilFail(new FailBehavior());
		Assert.Equal(Status.Failure, fail.Tick());
		Assert.True(fail.Finished());

		// Cancel leaves the tree neither running nor finished, and only Reset returns it to
		// Invalid.
		UntilFail tree = new UntilFail(new PrintBehavior("x"));
		tree.SetObject(new GameObject("owner"));
		Assert.Equal(Status.Running, tree.Tick());
		Assert.True(tree.Running());
		tree.Cancel();
		Assert.Equal(Status.Cancelled, tree.status);
		Assert.False(tree.Running() || tree.Finished());
		tree.Reset();
		Assert.Equal(Status.Invalid, tree.status);
	}

	[Fact]
	public void XmlWritesATreeAndReadsItBack()
	{
		IWriter writer = new IWriter();
		writer.StartObject("game");
		writer.AddValue("level", 3);
		writer.StartObject("player");
		writer.AddValue("name", "Ann");
		writer.EndObject();
		writer.EndObject();
		writer.StartObject("save");
		writer.EndObject();
		// The writer is saved to the first temp file. Host.Main with "xml" copies it to the
		// second, and equal text shows a read-then-write round trip keeps the file unchanged.
		string path = Path.GetTempFileName(), copy = Path.GetTempFileName();
		new XmlFileSerializer().Write(writer, path);

		IReader reader = new IReader();
		new XmlFileSerializer().Read(reader, path);
		ISerializerNode game = reader.GetRootNode().Children["game"];
		Assert.Equal("3", game.Values["level"]);
		Assert.Equal("Ann", game.Children["player"].Values["name"]);
		// Top-level children keep the order they were written in: "game" before "save".
		Assert.Equal(new[] { "game", "save" }, reader.GetRootNode().Children.Keys);

		Host.Main(new[] { "xml", path, copy });
		Assert.Equal(File.ReadAllText(path), File.ReadAllText(copy));
	}

	[Fact]
	public void TypeInfoAndSingleton()
	{
		Assert.True(TypeInfo.IsPrimitive(typeof(int)));
		Assert.True(TypeInfo.IsPrimitive(typeof(string)));
		// DateTime and the Status enum count as primitive but Vector3 does not.
		Assert.True(TypeInfo.IsPrimitive(typeof(System.DateTime)));
		Assert.False(TypeInfo.IsPrimitive(typeof(Vector3)));
		Assert.True(TypeInfo.IsPrimitive(typeof(Status)));
		Assert.Same(ISingleton<List<int>>.instance, ISingleton<List<int>>.instance);
	}

	[Fact]
	public void AABBOverlapsContainsAndAligns()
	{
		AABB box = new AABB(new Vector2(0, 0), new Vector2(2, 2));
		AABB right = new AABB(new Vector2(3, 0), new Vector2(4, 1));
		// Box spans (0,0)-(2,2). It overlaps (1,1)-(3,3), but not "right" at x 3..4 because of the
		// gap from 2 to 3.
		Assert.True(box.CollidingWith(new AABB(new Vector2(1, 1), new Vector2(3, 3))));
		Assert.False(box.CollidingWith(right));
		// A point with y = 2 lies on the edge and counts as inside, and z is ignored. At y 2.1 the
		// point is outside.
		Assert.True(box.CollidingWith(new Vector3(1, 2, 5)));
		Assert.False(box.CollidingWith(new Vector3(1, 2.1f, 0)));
		// Horizontally aligned means the y ranges overlap (0..1 inside 0..2). The x ranges 0..2
		// and 3..4 do not overlap, so the boxes are not vertically aligned.
		Assert.True(box.HorizontallyAligned(right));
		Assert.False(box.VerticallyAligned(right));

		GameObject parent = new GameObject("parent");
		parent.transform.localPosition = new Vector3(1, 1, 0);
		parent.transform.localScale = new Vector3(2, 2, 1);
		GameObject child = new GameObject("child");
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(1, 0, 0);
		BoxCollider2D collider = child.AddComponent<BoxCollider2D>();
		collider.center = new Vector2(0.5f, 0);
		collider.size = new Vector2(1, 2);
		// The world box comes from the child's world position (1,1)+2*(1,0)=(3,1) plus the scaled
		// center 2*(0.5,0)=(1,0), giving (4,1). The scaled half size is (1,2), so the corners are
		// (3,-1) and (5,3).
		AABB world = new AABB(collider);
		Assert.Equal(new Vector2(3, -1), world.min);
		Assert.Equal(new Vector2(5, 3), world.max);
	}

	class Recorder : IState
	{
		/// <summary>
		/// Static, so every Recorder writes to one log that the test clears before use.
		/// </summary>
		public static List<string> log = new List<string>();
		string _name;
		public Recorder(string name) { _name = name; }
		public override void Enter(GameObject owner) { log.Add("enter " + _name); }
		public override void Update(GameObject owner) { log.Add("update " + _name); }
		public override void Exit(GameObject owner) { log.Add("exit " + _name); }
	}

	[Fact]
	public void StateMachineTakesTheFirstTrueLink()
	{
		Recorder a = new Recorder("a"), b = new Recorder("b"), c = new Recorder("c");
		GameObject owner = new GameObject("owner");
		// The links are checked in the order they were added. The first is false, so b wins over
		// the later always-true link to c.
		a.AddStateLink(c, o => false);
		a.AddStateLink(b, o => o == owner);
		a.AddStateLink(c, o => true);
		StateMachine fsm = new StateMachine(owner);
		Recorder.log.Clear();
		fsm.ChangeStates(a);
		fsm.Update();
		// Update checks links before updating: a is exited without an "update a", then b is
		// entered and updated in the same call.
		Assert.Equal(new[] { "enter a", "exit a", "enter b", "update b" }, Recorder.log);
		Assert.True(fsm.InState(b));
		Assert.Same(a, fsm.GetPreviousState());
		fsm.RevertToPrevious();
		Assert.Same(a, fsm.GetCurrentState());
		Assert.Same(b, fsm.GetPreviousState());

		// With no previous state, RevertToPrevious keeps the current state.
		StateMachine first = new StateMachine(owner);
		first.ChangeStates(a);
		first.RevertToPrevious();
		Assert.Same(a, first.GetCurrentState());
	}

	[Fact]
	public void InputManagerNamesAndScales()
	{
		Input.SetAxis("joystick 2 left x", 0.5f);
		Input.SetAxis("joystick 2 left y", -1);
		Axis2D stick = new Axis2D { x = Axis.LeftX, y = Axis.LeftY };
		// Joystick.Two reads the "joystick 2" axes. The scale 2 gives 0.5*2=1 and -1*2=-2, and the
		// per-axis scale (2,3) gives 1 and -3.
		Assert.Equal(new Vector2(1, -2), InputManager.GetAxis2D(Joystick.Two, stick, 2));
		Assert.Equal(new Vector2(1, -3), InputManager.GetAxis2D(Joystick.Two, stick, new Vector2(2, 3)));
		Input.SetKey("joystick 3 button 3", true);
		Assert.True(InputManager.GetKeyDown(Joystick.Three, Button.Y));
		Assert.True(InputManager.GetKeyHeld(Joystick.Three, Button.Y));
		Assert.False(InputManager.GetKeyHeld(Joystick.Three, Button.X));
	}

	[Fact]
	public void LanesRunInOrderAndBlockingHoldsBack()
	{
		GameObject go = new GameObject("actor");
		ActionComponent actions = go.AddComponent<ActionComponent>();
		List<string> log = new List<string>();
		// Lane 0 mixes non-blocking and blocking actions. The blocking y move holds back "b" but
		// not "a", and lane 2 is never used.
		actions.PushBack(new MoveBy(0.1f, new Vector3(1, 0, 0)), 0);
		actions.PushBack(new CallMethod<string>(log.Add, "a"), 0);
		actions.PushBack(new MoveBy(0.05f, new Vector3(0, 1, 0)).Block(), 0);
		actions.PushBack(new CallMethod<string>(log.Add, "b"), 0);
		actions.PushBack(new RotateBy(go.transform, 0.03f, 90).Block(), 1);
		Assert.False(actions.LaneEmpty(1));
		Assert.True(actions.LaneEmpty(2));
		// After 0.02 s, "a" has run but the blocking 0.05 s move has not ended. After 0.06 s it
		// has, so "b" runs, and the 0.03 s rotation is done with z = sin 45° ≈ 0.7071. The 0.1 s x
		// move ends only after 0.11 s.
		Engine.Step(0.02f);
		Assert.Equal(new[] { "a" }, log);
		Engine.Step(0.04f);
		Assert.Equal(new[] { "a", "b" }, log);
		Assert.True(actions.LaneEmpty(1));
		Assert.Equal(0.7071f, go.transform.rotation.z, 4);
		Assert.False(actions.Empty());
		Engine.Step(0.05f);
		Assert.True(actions.Empty());
		Assert.Equal(1, go.transform.position.x, 5);
		Assert.Equal(1, go.transform.position.y, 5);
	}

	[Fact]
	public void EasesEndExactlyOnTheEndValue()
	{
		Transform elastic = new GameObject("elastic").transform, exponential = new GameObject("exponential").transform;
		ActionComponent actions = exponential.gameObject.AddComponent<ActionComponent>();
		// The elastic ease overshoots past 2 within the first half second. The exponential in-out
		// reaches half of 4 at the midpoint.
		actions.PushBack(new EaseElasticOut(new MoveToLocal(elastic, 1, new Vector3(2, 0, 0)), 0.9f), 0);
		actions.PushBack(new EaseExponentialInOut(new MoveBy(1, new Vector3(0, 4, 0)), 2), 1);
		float highest = 0;
		for(int i = 0; i < 5; ++i) {
			Engine.Step(0.1f);
			highest = System.Math.Max(highest, elastic.localPosition.x);
		}
		Assert.True(highest > 2);
		Assert.Equal(2, exponential.position.y, 5);
		while(!actions.Empty()) Engine.Step(0.1f);
		// Checked with no rounding: once the lanes are empty, the ease lands on the end value
		// itself.
		Assert.Equal(2, elastic.localPosition.x);
		Assert.Equal(4, exponential.position.y, 5);
	}
}
