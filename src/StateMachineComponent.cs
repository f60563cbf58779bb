using UnityEngine;

public class StateMachineComponent : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		_fsm = new StateMachine(gameObject);
	}
	
	// Attempt to transition to next state
	public void ChangeStates(IState nextState)
	{
		_fsm.ChangeStates(nextState);
	}

	public bool InState(IState state)
	{
		return _fsm.InState(state);
	}
	
	public void RevertToPrevious()
	{
		_fsm.RevertToPrevious();
	}
	
	public IState GetCurrentState()
	{
		return _fsm.GetCurrentState();
	}
	
	public IState GetPreviousState()
	{
		return _fsm.GetPreviousState();
	}
	
	// Update is called once per frame
	void Update()
	{
		_fsm.Update();
	}
	
	StateMachine _fsm;
}
