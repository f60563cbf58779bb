using UnityEngine;

// An action that ActionComponent runs on the object it is pushed to.
public abstract class IAction : ObjectInjector
{
	// advances the action by dt seconds; true once it is done
	public abstract bool Update(float dt);

	// holds back the actions after this one in its lane until it is done
	public IAction Block()
	{
		_blocking = true;
		return this;
	}

	public bool blocking
	{
		get {
			return _blocking;
		}
	}

	private bool _blocking;
}

// An action that runs over a span of time.
public abstract class IInterval : IAction
{
	public IInterval(float duration)
	{
		_duration = duration;
	}

	// called once, before the first step
	public virtual void Start() {}

	// sets the action to the point t of its course, 0 to 1
	public abstract void Step(float t);

	public override bool Update(float dt)
	{
		if(_elapsed < 0) {
			Start();
			_elapsed = 0;
		}
		_elapsed = System.Math.Min(_elapsed + dt, _duration);
		Step(_duration > 0 ? _elapsed / _duration : 1);
		return _elapsed >= _duration;
	}

	public float duration
	{
		get {
			return _duration;
		}
	}

	private float _duration;
	private float _elapsed = -1;
}

// Runs a timed action along a curve over the same time.
public abstract class IEase : IInterval
{
	public IEase(IInterval action) : base(action.duration)
	{
		_action = action;
	}

	// the curve, 0 at 0 and 1 at 1
	public abstract float Ease(float t);

	public override void Start()
	{
		_action.Start();
	}

	public override void Step(float t)
	{
		_action.Step(Ease(t));
	}

	public override void SetObject(GameObject obj)
	{
		base.SetObject(obj);
		_action.SetObject(obj);
	}

	private IInterval _action;
}
