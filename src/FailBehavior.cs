/*
 * Leaf behavior that reports Failure on every tick.
 */
using UnityEngine;

using Status = IBehavior.Status;

public class FailBehavior : IBehavior
{
	public FailBehavior()
	{}

	public override Status Update() { return Status.Failure; }
	
}
