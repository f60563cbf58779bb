/*
 * Defines the frog states and their transition tests, which the state machine calls with the owner
 * object. Per-frog data such as the target and wander point live in the owner's AIDataComponent,
 * while Idle keeps its timer in its own instance. MoveToTarget and Wander steer through
 * OObjectController velocity and facing and zero the velocity on exit. Attack queues a hammer
 * swing on lane 0 of the ActionComponent and is left once that queue reports empty. RequestTarget
 * asks the scene's Blackboard for a player as it is entered.
 */
using UnityEngine;

public class Attack : IState
{
	/// <summary>
	/// The private constructor leaves the static instance as the only Attack, which Hammer compares
	/// by reference to tell whether its owner is mid-swing.
	/// </summary>
	Attack()
	{
	}

	public override void Enter(GameObject owner)
	{
		// find my hammer
		GameObject hammer = null;
		GameObject[] weapons = GameObject.FindGameObjectsWithTag("Weapon");
		// The weapon that counts is a Weapon-tagged object under the owner's hierarchy; if several
		// match, the last one found wins.
		foreach(GameObject weapon in weapons) {
			if(weapon.transform.IsChildOf(owner.transform)) {
				hammer = weapon;
			}
		}
		// With no hammer nothing is queued, so ToIdle finds the queue empty and the frog leaves
		// Attack on its next transition check.
		if(hammer == null) return;

		ActionComponent action = owner.GetComponent<ActionComponent>();
        // The swing moves the hammer to local (1.3, 1, 0) in 0.1 s, holds for 0.1 s, then springs
        // back in 0.2 s to the local position read here at Enter.
        action.PushBack(new MoveToLocal(hammer.transform,
						 0.1f, new Vector3(1.3f, 1.0f, 0.0f)).Block(), 0);
        action.PushBack(new Wait(0.1f), 0);
        action.PushBack(new EaseElasticOut(new MoveToLocal(hammer.transform, 0.2f,
						hammer.transform.localPosition), 0.9f).Block(), 0);
	}
	
	public override void Update(GameObject owner)
	{
	}
	
	public override void Exit(GameObject owner)
	{
	}

	public static bool ToIdle(GameObject owner)
	{
		ActionComponent action = owner.GetComponent<ActionComponent>();
		return action.Empty();
	}

	public static Attack instance
	{
		get {
			return _attack;
		}
	}

	static Attack _attack = new Attack();
}

public class Idle : IState
{
	float _min;
	float _max;
	float _idleTime;

	public Idle(float minWait, float maxWait)
	{
		_min = minWait;
		_max = maxWait;
	}

	public override void Enter(GameObject owner)
	{
		// Each visit to Idle picks a new wait; with (0.5, 2.0) the frog pauses between 0.5 and 2
		// seconds.
		_idleTime = Random.Range(_min, _max);
	}

	public override void Update(GameObject owner)
	{
		// The timer may go below zero; Finished treats any value at or below zero as done.
		_idleTime -= Time.deltaTime;
	}
	
	public override void Exit(GameObject owner)
	{
	}

	public bool Finished()
	{
		return _idleTime <= 0;
	}

	public float idleTime
	{
		get {
			return _idleTime;
		}
	}

	public bool ToMoveToTarget(GameObject owner)
	{
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		// Once the wait is over, exactly one of ToMoveToTarget and ToRequestTarget is true,
		// depending on whether a target is held.
		return Finished() && dataComp.HasTarget();
	}

	public bool ToRequestTarget(GameObject owner)
	{
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		return Finished() && !dataComp.HasTarget();
	}

    public bool ToWander(GameObject owner)
    {
        return Finished();
    }
}

public class Initialize : IState
{
	public static bool ToIdle(GameObject obj)
	{
		// Always true, so the first machine update moves straight from Initialize into Idle.
		return true;
    }
}

public class MoveToTarget : IState
{
	public override void Enter(GameObject owner)
	{
	}
	
	public override void Update(GameObject owner)
	{
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		GameObject target = dataComp.target;
		// A destroyed target compares equal to null in Unity, so steering stops here once the
		// player is gone.
		if(target == null) return;

		Vector3 attackPos = GetAttackPos(owner, target);

		Vector3 dist = attackPos - owner.transform.position;
		// The machine and other objects use z for sorting, so z is dropped to measure distance on
		// the ground plane only.
		dist.z = 0;
		float distVal = dist.magnitude;
		float speed = dataComp.speed;

		const float ArriveRadius = 0.1f;
		// close enough for me
		if(distVal <= ArriveRadius) return;

		// normalize
		dist /= distVal;
		// multiply in desired speed
		dist *= speed;

		OObjectController oController = owner.GetComponent<OObjectController>();
		oController.SetVelocity(dist.x, dist.y);

		if(attackPos.x < owner.transform.position.x) {
			oController.SetFlipX(true);
		} else {
			oController.SetFlipX(false);
		}
	}
	
	public override void Exit(GameObject owner)
	{
		OObjectController oController = owner.GetComponent<OObjectController>();
		// Velocity is zeroed on exit so the frog does not keep sliding after steering stops.
		oController.SetVelocity(0.0f, 0.0f);
	}

	public bool ToAttack(GameObject owner)
	{
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		GameObject target = dataComp.target;

		// target died, attack air
		if(target == null) return true;

		Vector3 attackPos = GetAttackPos(owner, target);

		Vector3 dist = attackPos - owner.transform.position;
		dist.z = 0;
		float distVal = dist.magnitude;

		const float ArriveRadius = 0.1f;
		// transition out if close enough
        return distVal <= ArriveRadius;
	}

	public bool ToIdle(GameObject owner)
	{
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		return !dataComp.HasTarget();
	}

	/// <summary>
	/// The frog stands 2.5 units from the target on the side it already occupies. For example, a
	/// frog at x 1 and a target at x 5 gives x 2.5; equal x values pick the right-hand side.
	/// </summary>
	Vector3 GetAttackPos(GameObject owner, GameObject target)
	{
		Vector3 me = owner.transform.position;
		Vector3 you = target.transform.position;

		if(me.x < you.x) {
			return new Vector3(you.x - 2.5f, you.y, you.z);
		} else {
			return new Vector3(you.x + 2.5f, you.y, you.z);
		}
	}
}

public class RequestTarget : IState
{

	public override void Enter(GameObject owner)
	{
		// The scene needs an object named AIBlackboard with a Blackboard component. The request's
		// result is ignored; the transitions read it back through HasTarget on the next update.
		GameObject bbObj = GameObject.Find("AIBlackboard");
		Blackboard blackboard = bbObj.GetComponent<Blackboard>();
		blackboard.RequestTarget(owner);
	}
	
	public override void Update(GameObject owner)
	{
	}
	
	public override void Exit(GameObject owner)
	{
	}

	public bool ToMoveToTarget(GameObject owner)
	{
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		return dataComp.HasTarget();
	}

    /// <summary>
    /// No free player leaves the frog without a target, so it wanders until the next idle cycle
    /// asks again.
    /// </summary>
    public bool ToWander(GameObject owner)
    {
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		return !dataComp.HasTarget();
    }
}

// Wander around, awaiting a target.
public class Wander : IState
{
	public override void Enter(GameObject owner)
	{
        AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
        // A fresh random point is chosen each time Wander is entered.
        dataComp.wanderPos = GetWanderPos();
	}

	public override void Update(GameObject owner)
	{
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		Vector3 wanderPos = dataComp.wanderPos;

        Vector3 dist = wanderPos - owner.transform.position;
		dist.z = 0;
		float distVal = dist.magnitude;
        float speed = dataComp.speed;

		const float ArriveRadius = 0.1f;
		// close enough for me
		if(distVal <= ArriveRadius) return;

        dist /= distVal;
        dist *= speed;

		OObjectController oController = owner.GetComponent<OObjectController>();
        oController.SetVelocity(dist.x, dist.y);

        if(dataComp.wanderPos.x < owner.transform.position.x) {
			oController.SetFlipX(true);
		} else {
			oController.SetFlipX(false);
		}
    }

	public override void Exit(GameObject owner)
	{
		OObjectController oController = owner.GetComponent<OObjectController>();
		oController.SetVelocity(0.0f, 0.0f);
    }

    public bool ToIdle(GameObject owner)
    {
		AIDataComponent dataComp = owner.GetComponent<AIDataComponent>();
		Vector3 wanderPos = dataComp.wanderPos;

        Vector3 dist = wanderPos - owner.transform.position;
		dist.z = 0;
		float distVal = dist.magnitude;

		const float ArriveRadius = 0.1f;
        return distVal <= ArriveRadius;
    }

    Vector3 GetWanderPos()
	{
		// random in bottom 60% of screen
		Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.0f, 1.0f),
															   Random.Range(0.0f, 0.6f),
															   0));
		// A viewport z of 0 yields the camera's own depth, so z is reset to put the point in the
		// play plane.
		pos.z = 0;
		return pos;
	}
}
