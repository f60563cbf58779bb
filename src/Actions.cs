using UnityEngine;

// Moves a transform from where it is when it starts to a local position.
public class MoveToLocal : IInterval
{
	public MoveToLocal(Transform transform, float seconds, Vector3 localTarget) : base(seconds)
	{
		_transform = transform;
		_end = localTarget;
	}

	public override void Start()
	{
		_start = _transform.localPosition;
	}

	public override void Step(float t)
	{
		_transform.localPosition = _start + (_end - _start) * t;
	}

	Transform _transform;
	Vector3 _start;
	Vector3 _end;
}

// Moves the object it runs on by delta.
public class MoveBy : IInterval
{
	public MoveBy(float seconds, Vector3 delta) : base(seconds)
	{
		_delta = delta;
	}

	public override void Step(float t)
	{
		transform.position += _delta * (t - _done);
		_done = t;
	}

	Vector3 _delta;
	float _done;
}

// Turns a transform about z by degrees.
public class RotateBy : IInterval
{
	public RotateBy(Transform transform, float seconds, float degrees) : base(seconds)
	{
		_transform = transform;
		_degrees = degrees;
	}

	public override void Step(float t)
	{
		_transform.rotation = Quaternion.AngleAxis(_degrees * (t - _done), new Vector3(0, 0, 1)) * _transform.rotation;
		_done = t;
	}

	Transform _transform;
	float _degrees;
	float _done;
}

// Holds its lane for a time.
public class Wait : IInterval
{
	public Wait(float seconds) : base(seconds)
	{
		Block();
	}

	public override void Step(float t)
	{
	}
}

// Calls method(arg) once, taking no time.
public class CallMethod<T> : IAction
{
	public CallMethod(System.Action<T> method, T arg)
	{
		_method = method;
		_arg = arg;
	}

	public override bool Update(float dt)
	{
		_method(_arg);
		return true;
	}

	System.Action<T> _method;
	T _arg;
}

// Overshoots and settles on the end.
public class EaseElasticOut : IEase
{
	public EaseElasticOut(IInterval action, float period) : base(action)
	{
		_period = period;
	}

	public override float Ease(float t)
	{
		if(t <= 0 || t >= 1) return t;
		return (float)(System.Math.Pow(2, -10 * t) * System.Math.Sin((t - _period / 4) * 2 * System.Math.PI / _period) + 1);
	}

	float _period;
}

// Slow at both ends, fast in the middle; the higher the rate, the steeper.
public class EaseExponentialInOut : IEase
{
	public EaseExponentialInOut(IInterval action, float rate) : base(action)
	{
		_rate = rate;
	}

	public override float Ease(float t)
	{
		if(t < 0.5f) return In(2 * t) / 2;
		return 1 - In(2 - 2 * t) / 2;
	}

	float In(float t)
	{
		return (float)((System.Math.Exp(_rate * t) - 1) / (System.Math.Exp(_rate) - 1));
	}

	float _rate;
}
