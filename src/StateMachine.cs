/*
 * A finite-state machine in which each IState holds an ordered list of StateLinks, each pairing a
 * next state with a condition over the owner object. On each update the machine tests the current
 * state's links in insertion order, switches on the first that holds, and then updates whichever
 * state is current. ChangeStates exits the old state before entering the new one and keeps the old
 * state for RevertToPrevious.
 */
using UnityEngine;
using System.Collections.Generic;

public class IState
{
	public List<StateLink> stateLinks;
	
	public IState()
	{
		stateLinks = new List<StateLink>();
	}
	
	public virtual void Enter(GameObject owner)
	{
	}
	
	public virtual void Update(GameObject owner)
	{
	}
	
	public virtual void Exit(GameObject owner)
	{
	}
	
	public void AddStateLink(IState nextState, TransitionCondition cond)
	{
		stateLinks.Add(new StateLink(nextState, cond));
	}
}


public class StateLink
{
	private IState _nextState;
	private TransitionCondition _condition;
	
	public StateLink(IState nextState, TransitionCondition condition) {
		_nextState = nextState;
		_condition = condition;
	}
	
	public bool TestCondition(GameObject obj)
	{
		return _condition(obj);
	}
	
	public IState GetNextState()
	{
		return _nextState;
	}

}


public class StateMachine
{
	
	public StateMachine(GameObject owner) {
		_owner = owner;
		
		_curState = null;
		_prevState = null;
	}
	
	public void ChangeStates(IState nextState)
	{
		// The first change comes from a null state, so there is nothing to exit; changing to the
		// current state exits and re-enters it.
		if(_curState != null) _curState.Exit(_owner);
		_prevState = _curState;
		_curState = nextState;
		_curState.Enter(_owner);
	}
	
	public void Update()
	{
		if(_curState != null)
		{
			Debug.Log("current state: " + _curState);
			foreach(StateLink link in _curState.stateLinks)
			{
				if(link.TestCondition(_owner))
				{
					ChangeStates(link.GetNextState());
					// The break allows at most one transition per update; the new state's Update
					// runs in the same frame, and its own links are first tested on the next
					// update.
					break;
				}
			}
			_curState.Update(_owner);
		}
	}
	
	public void SetOwner(GameObject owner)
	{
		_owner = owner;
	}
	
	public bool InState(IState state)
	{
		// States are compared by reference, which is why shared singleton states such as Attack
		// can be checked from other components.
		return _curState == state;
	}
	
	public void RevertToPrevious()
	{
		if(_prevState != null) ChangeStates(_prevState);
	}
	
	public IState GetCurrentState()
	{
		return _curState;
	}
	
	public IState GetPreviousState()
	{
		return _prevState;
	}
	
	private GameObject _owner;
	private IState _curState;
	private IState _prevState;
}
