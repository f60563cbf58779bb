using UnityEngine;

/// <summary>
/// Base class for behavior tree nodes. Subclasses supply Update, and callers drive them through
/// Tick, which wraps Update with Startup and Shutdown hooks keyed on the stored status. Startup
/// runs whenever a tick begins while the node is not Running. Shutdown runs on any tick that ends
/// with a non-Running status, so a node that returned Success starts up again on its next tick.
/// </summary>
public abstract class IBehavior : ObjectInjector
{
    public enum Status
    {
        Invalid,
        Success,
        Failure,
        Running,
        Cancelled
    };

    public abstract Status Update();

    public IBehavior()
    {
        _status = Status.Invalid;
    }

    public virtual void Startup() {}
    public virtual void Shutdown() {}
    public virtual float GetUtility()
    {
        return 0;
    }

    public Status Tick()
    {
        if(_status != Status.Running) {
            Startup();
        }
        // Example: a node ticked three times that returns Running, Running, then Success starts up
        // once and shuts down once.
        _status = Update();
        if(_status != Status.Running) {
            Shutdown();
        }
        return _status;
    }

    public void Cancel()
    {
        // Cancel runs Shutdown even if the node was never started.
        _status = Status.Cancelled;
        Shutdown();
    }

    public void Reset()
    {
        _status = Status.Invalid;
    }
    
    public bool Finished()
    {
        // Cancelled and Invalid do not count as finished.
        return (_status == Status.Success ||
                _status == Status.Failure);
    }

    public bool Running()
    {
        return (_status == Status.Running);
    }

    public Status status
    {
        get {
            return _status;
        }
    }

    /// <summary>
    /// Declared new, so calls made through an ObjectInjector reference bind to the base method and
    /// skip overrides of this one.
    /// </summary>
    public new virtual void SetObject(GameObject obj)
    {
        base.SetObject(obj);
    }

    private Status _status;
}
