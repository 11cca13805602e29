/*
 * Base action: startWithTarget binds a GameObject and marks the action started, step and update do
 * nothing here, and subclasses override them to drive the target until isDone reports true.
 */
using UnityEngine;

public class Action : IDealloc
{
    private int _tag;
    protected GameObject _target;
    private bool _isDeallocated;
    private bool _isStarted;

    public virtual void dealloc()
    {
        _isDeallocated = true;
        _target = null;
    }

    public virtual void startWithTarget(GameObject target)
    {
        _isStarted = true;
        _target = target;
    }

    public int tag
    {
        get { return _tag; }
        set { _tag = value; }
    }

    public GameObject target
    {
        get { return _target; }
    }

    public bool isDeallocated
    {
        get { return _isDeallocated; }
    }

    public bool isStarted
    {
        get { return _isStarted; }
    }

    public virtual void step(float dt)
    {
    }

    public virtual void update(float time)
    {
    }

    public virtual bool isDone()
    {
        return true;
    }

    /// <summary>
    /// Stop only flags the action as deallocated; unlike dealloc it keeps the target reference.
    /// </summary>
    public virtual void stop()
    {
        _isDeallocated = true;
    }
}
