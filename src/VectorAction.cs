using System;
using UnityEngine;

/// <summary>
/// Base for start-to-end vector animations; subclasses choose the property through vectorValue.
/// </summary>
public class VectorAction : ActionInterval
{
    protected Vector3 _start;
    protected Vector3 _offset;
    protected Vector3 _end;

    public VectorAction(float duration, Vector3 endValue)
        : base(duration)
    {
        // The absolute end value is kept apart, so each start measures the offset from its own
        // start value.
        _end = endValue;
    }

    public override void dealloc()
    {
        base.dealloc();
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);

        _start = vectorValue;

        _offset = _end - _start;

        // Only a zero duration, stored as float.Epsilon, reaches the immediate update.
        if (_duration > Single.Epsilon)
        {
            return;
        }
        updateImmediatly();
    }

    public override void update(float time)
    {
        updateVector(time);
        base.update(time);
    }

    protected virtual void updateVector(float time)
    {
        vectorValue = _start + VectorUtils.scaleVector(_offset, time);
    }

    protected virtual Vector3 vectorValue
    {
        get { return Vector3.zero; }
        set { }
    }
}
