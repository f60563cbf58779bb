/*
 * Drives the brawl scene frame by frame through the host and checks what is in the scene after
 * each step. Each test gets a new class instance, so a Host is built and Player is looked up again
 * for every test. Input goes in as host commands, time advances through host.Run, and assertions
 * read components from Engine.scene and the other stub statics. Those statics are shared by every
 * test, which is why parallel runs are turned off below.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The brawl scene, run through the example host.
public class BrawlTests
{
	/// <summary>
	/// Field initializers run in declaration order, so the search for Player below runs only after
	/// the Host is constructed.
	/// </summary>
	Host host = new Host("brawl");
	GameObject player = GameObject.Find("Player");

	OObjectController Controller(GameObject go) { return go.GetComponent<OObjectController>(); }

	// runs frames until the condition holds, at most max
	void RunUntil(System.Func<bool> condition, int max = 600)
	{
		// The condition is checked again after the loop so that the test fails, rather than going
		// on, when max frames pass without it holding.
		for(int i = 0; i < max && !condition(); ++i) host.Run(1);
		Assert.True(condition());
	}

	void Press(string key, int frames)
	{
		// Engine.Step clears Input.down at the end of each frame, so a key set down before a
		// single Run counts as newly pressed for that one frame only.
		host.Command("down " + key);
		host.Run(1);
		host.Command("up " + key);
		host.Run(frames);
	}

	GameObject Spawn(string key)
	{
		// Only objects without a parent are compared, so the new object's children don't count;
		// Single throws unless the press adds exactly one new root object.
		GameObject[] before = Engine.scene.ToArray();
		Press(key, 0);
		return Engine.scene.Single(o => o.transform.parent == null && !before.Contains(o));
	}

	[Fact]
	public void StickMovesThePlayerAndTurnsItsSprite()
	{
		host.Command("axis joystick 1 left x -1");
		host.Command("axis joystick 1 left y 0.5");
		host.Run(30);
		Vector3 p = player.transform.position;
		Assert.Equal(-4, p.x, 3);
		Assert.Equal(-1, p.y, 3);
		Assert.Equal(p.y, p.z);
		Assert.Equal(-1, Controller(player).sprite.transform.localScale.x);
		host.Command("axis joystick 1 left x 0.1");
		host.Run(1);
		Assert.True(Controller(player).GetFlipX());
		host.Command("axis joystick 1 left x 1");
		host.Run(1);
		Assert.Equal(1, Controller(player).sprite.transform.localScale.x);
	}

	[Fact]
	public void AJumpsThePlayerInAnArcOnlyFromTheGround()
	{
		OObjectController controller = Controller(player);
		Press("joystick 1 button 0", 20);
		Assert.True(controller.height > 1);
		Assert.True(controller.sprite.transform.position.y > -1);
		Assert.Equal(-2, player.transform.position.y);
		Press("joystick 1 button 0", 55);
		Assert.Equal(0, controller.height);
		Assert.Equal(-2, controller.sprite.transform.position.y);
		Press("joystick 1 button 0", 0);
		Assert.True(controller.Jumping());
	}

	[Fact]
	public void XYAndHeldXSwingThePillowWhileAttacking()
	{
		Object.Destroy(GameObject.Find("Frog"));
		PlayerController controller = player.GetComponent<PlayerController>();
		Transform pillow = controller.pillow.transform;
		Vector3 start = pillow.localPosition;
		Press("joystick 1 button 2", 6);
		Assert.True(controller.GetAttacking());
		Assert.Equal(1.3f, pillow.localPosition.x, 3);
		Assert.Equal(1, pillow.localPosition.y, 3);
		host.Run(30);
		Assert.False(controller.GetAttacking());
		Assert.Equal(start, pillow.localPosition);

		Press("joystick 1 button 3", 16);
		Assert.True(controller.GetAttacking());
		Assert.InRange(pillow.localPosition.y, 1.9f, 2);
		host.Run(40);
		Assert.False(controller.GetAttacking());
		Assert.Equal(start, pillow.localPosition);

		host.Command("down joystick 1 button 2");
		host.Run(40);
		host.Command("up joystick 1 button 2");
		host.Run(20);
		Assert.False(controller.GetAttacking());
		Assert.Equal(-1.3f, pillow.localPosition.x, 3);
	}

	[Fact]
	public void PillowHurtsALevelEnemyOnlyWhileAttacking()
	{
		Object.Destroy(GameObject.Find("Frog"));
		Transform template = GameObject.Find("EnemySpawner").GetComponent<EnemySpawner>().frog;
		// Instantiating a Transform returns the clone's Transform, and Awake has already run on
		// the clone by the time it returns.
		GameObject enemy = ((Transform)Object.Instantiate(template, new Vector3(0, -1.4f, 0), Quaternion.identity)).gameObject;
		// Disabling keeps Engine.Step from sending Start and Update to the Frog script, while the
		// object's other scripts still run.
		enemy.GetComponent<Frog>().enabled = false;
		Health health = enemy.GetComponent<Health>();
		// GetComponentsInChildren lists the player's own components before those of its children,
		// depth first, so this takes the first emitter in that order.
		ParticleEmitter emitter = player.GetComponentsInChildren<ParticleEmitter>()[0];

		// not level
		Press("joystick 1 button 2", 40);
		Assert.Equal(3, health.currentHealth);
		enemy.transform.position = new Vector3(0, -2, 0);
		Press("joystick 1 button 2", 6);
		Assert.Equal(2, health.currentHealth);
		// In these stubs Emit only adds to a counter, and that count is all this checks.
		Assert.Equal(10, emitter.emitted);
		Assert.False(enemy.GetComponent<ActionComponent>().LaneEmpty(1));
		Assert.NotEqual(0, enemy.transform.rotation.z);
		host.Run(40);
		Assert.Equal(0, enemy.transform.rotation.z, 4);

		// not attacking: the pillow at rest overlaps it
		enemy.transform.position = new Vector3(-0.8f, -2, 0);
		host.Run(2);
		Assert.Equal(2, health.currentHealth);

		enemy.transform.position = new Vector3(0, -2, 0);
		Press("joystick 1 button 2", 40);
		Press("joystick 1 button 2", 40);
		// Object's == operator counts a destroyed object as null, so this passes even though the
		// variable still holds the reference; Assert.Null would test the raw reference instead.
		Assert.True(enemy == null);
		// A clone takes the template's name in this Object.Instantiate, so this shows that no Frog
		// is left in the scene, neither the clone nor the level's one.
		Assert.Null(GameObject.Find("Frog"));
	}

	[Fact]
	public void FrogTakesThePlayerWalksBesideItAndHammersItInAttack()
	{
		GameObject frog = GameObject.Find("Frog");
		StateMachineComponent fsm = frog.GetComponent<StateMachineComponent>();
		Health health = player.GetComponent<Health>();
		RunUntil(() => fsm.InState(Attack.instance));
		Assert.Equal(player, frog.GetComponent<AIDataComponent>().target);
		Assert.InRange(frog.transform.position.x - player.transform.position.x, 2.4f, 2.6f);
		Assert.True(Controller(frog).GetFlipX());
		Assert.Equal(10, health.currentHealth);
		RunUntil(() => fsm.GetCurrentState() is Idle);
		Assert.Equal(9, health.currentHealth);

		// the hammer at rest, not in Attack
		Vector3 hammer = frog.GetComponentsInChildren<Hammer>()[0].transform.position;
		// The player keeps its y and is moved onto the hammer's world x at depth 0.
		player.transform.position = new Vector3(hammer.x, player.transform.position.y, 0);
		host.Run(2);
		Assert.Equal(9, health.currentHealth);
	}

	[Fact]
	public void FrogWithoutAFreePlayerWanders()
	{
		GameObject first = GameObject.Find("Frog");
		GameObject second = Spawn("Alpha1");
		RunUntil(() => first.GetComponent<AIDataComponent>().HasTarget() || second.GetComponent<AIDataComponent>().HasTarget());
		GameObject wanderer = first.GetComponent<AIDataComponent>().HasTarget() ? second : first;
		RunUntil(() => wanderer.GetComponent<StateMachineComponent>().GetCurrentState() is Wander);
		Vector3 target = wanderer.GetComponent<AIDataComponent>().wanderPos;
		Assert.InRange(target.y, -5, 1);
		float distance = Vector3.Distance(target, wanderer.transform.position);
		host.Run(2);
		Assert.True(Vector3.Distance(target, wanderer.transform.position) < distance || wanderer.GetComponent<StateMachineComponent>().GetCurrentState() is Idle);
	}

	[Fact]
	public void FrogWhoseTargetDiesAttacksTheAirAndIdles()
	{
		StateMachineComponent fsm = GameObject.Find("Frog").GetComponent<StateMachineComponent>();
		RunUntil(() => fsm.GetCurrentState() is MoveToTarget);
		player.GetComponent<Health>().Kill();
		host.Run(1);
		Assert.True(fsm.InState(Attack.instance));
		RunUntil(() => fsm.GetCurrentState() is Idle, 60);
	}

	[Fact]
	public void KeysSpawnLiveEnemiesAndEscapeQuits()
	{
		GameObject frog = Spawn("Alpha1");
		GameObject john = Spawn("Alpha2");
		Assert.Equal("Frog", frog.name);
		Assert.Equal("JohnMadden", john.name);
		foreach(GameObject enemy in new[] { frog, john }) {
			Assert.InRange(enemy.transform.position.y, -5, 1);
			// 6.67 is the camera's half width: orthographicSize 5 times 800/600.
			Assert.InRange(enemy.transform.position.x, -6.67f, 6.67f);
		}
		host.Run(150);
		Assert.False(john.GetComponent<StateMachineComponent>().GetCurrentState() is Initialize);
		Press("Escape", 0);
		// Application.Quit only records the request here, so the run goes on.
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void IslandRisesFourAndComesBack()
	{
		Transform island = GameObject.Find("Island").transform;
		host.Run(450);
		Assert.Equal(5, island.position.y, 1);
		host.Run(450);
		Assert.Equal(7, island.position.y, 2);
		host.Run(900);
		Assert.Equal(3, island.position.y, 2);
	}

	[Fact]
	public void GizmosDrawARedBoxOverEachCollider()
	{
		Engine.DrawGizmos();
		// DrawGizmos clears the list first, so the count is what one OnDrawGizmos pass over the
		// live scene draws.
		Assert.Equal(6, Gizmos.drawn.Count);
		Assert.All(Gizmos.drawn, g => Assert.Equal(Color.red, g.color));
		Assert.Contains((Color.red, new Vector3(-2, -1, 0), new Vector3(1, 2, 0)), Gizmos.drawn);
	}
}
