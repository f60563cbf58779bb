/*
 * Decorator that turns a child's Success into Running so the child starts up again on the next
 * tick. Failure and any other status pass through unchanged.
 */
using UnityEngine;

using Status = IBehavior.Status;

public class UntilFail : IDecorator
{
	public UntilFail( IBehavior child) : base(child)
	{
	}

	public UntilFail() {}
	
	public override Status Update()
	{
		Status status = _child.Tick();
		if(status == Status.Success)
		{
			// repeat
			return Status.Running;
		}
		return status;
	}
}
