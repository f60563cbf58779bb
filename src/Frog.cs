/*
 * Builds one frog's AI graph when the frog starts and hands its entry state to the
 * StateMachineComponent. The links cycle Idle through target requests, approach and attack, or
 * wandering, and return to Idle.
 */
using UnityEngine;

public class Frog : MonoBehaviour
{
	StateMachineComponent _fsm;

	// Use this for initialization
	void Start()
    {
		// StateMachineComponent creates its machine in Awake, so it is ready here in Start.
		_fsm = GetComponent<StateMachineComponent>();

		Initialize init = new Initialize();
		Idle idle = new Idle(0.5f, 2.0f);
		RequestTarget requestTarget = new RequestTarget();
		MoveToTarget moveToTarget = new MoveToTarget();
		Attack attack = Attack.instance;
        Wander wander = new Wander();

		// The machine tests links in the order they are added and takes the first true one, so
		// this order sets transition priority.
		init.AddStateLink(idle, Initialize.ToIdle);

		idle.AddStateLink(requestTarget, idle.ToRequestTarget);
		idle.AddStateLink(moveToTarget, idle.ToMoveToTarget);
        idle.AddStateLink(wander, idle.ToWander);

		requestTarget.AddStateLink(moveToTarget, requestTarget.ToMoveToTarget);
        requestTarget.AddStateLink(wander, requestTarget.ToWander);

		// ToAttack is added before ToIdle, so a lost target sends the frog into one swing at empty
		// air before it idles.
		moveToTarget.AddStateLink(attack, moveToTarget.ToAttack);
		moveToTarget.AddStateLink(idle, moveToTarget.ToIdle);

		attack.AddStateLink(idle, Attack.ToIdle);

        wander.AddStateLink(idle, wander.ToIdle);

		_fsm.ChangeStates(init);
    }

	// Update is called once per frame
	void Update()
    {
    }
}
