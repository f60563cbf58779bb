/*
 * Debug leaf behavior that logs its id and owner on startup, each update and shutdown. It keeps
 * running unless built with listenToInput; then Space ends it with Success, and F ends it with
 * Failure, with Space checked first.
 */
using UnityEngine;

using Status = IBehavior.Status;

public class PrintBehavior : IBehavior
{
	public PrintBehavior(string id, bool listenToInput = false) {
		_id = id;
		_listen = listenToInput;
	}

	public override void Startup()
	{
		Debug.Log("PrintBehavior.Startup() : ID = " + _id + " : Owner = " + gameObject);
	}

	public override Status Update()
	{
		Debug.Log("PrintBehavior.Update() : ID = " + _id + " : Owner = " + gameObject);
		if(_listen && Input.GetKeyDown(KeyCode.Space))
			return Status.Success;
		else if (_listen && Input.GetKeyDown(KeyCode.F))
			return Status.Failure;
		
		return Status.Running;
	}

	public override void Shutdown()
	{
		Debug.Log("PrintBehavior.Shutdown() : ID = " + _id + " : Owner = " + gameObject);
	}
	
	private string _id;
	private bool _listen;
	
}
