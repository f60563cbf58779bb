using UnityEngine;

// A behavior that runs one child behavior and hands its object on to it.
public abstract class IDecorator : IBehavior
{
	public IDecorator(IBehavior child)
	{
		_child = child;
	}

	public IDecorator() {}

	public override void SetObject(GameObject obj)
	{
		base.SetObject(obj);
		_child.SetObject(obj);
	}

	protected IBehavior _child;
}
