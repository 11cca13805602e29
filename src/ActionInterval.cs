using System;

/// <summary>
/// Action that runs over a fixed duration and feeds update a progress value from 0 to 1.
/// </summary>
public class ActionInterval : Action
{

    protected float _duration;

    protected float _elapsed;

    private bool _firstTick;

    public ActionInterval(float argDuration)
    {
        duration = argDuration;
        _elapsed = 0;
        _firstTick = true;
    }

    public float duration
    {
        get
        {
            return _duration;
        }
        set
        {
            // A zero duration is stored as float.Epsilon, so any time stepped after the first tick
            // reaches progress 1 and elapsed divided by duration never divides by zero.
            _duration = value == 0 ? float.Epsilon : value;
        }
    }

    public override bool isDone()
    {
        return _elapsed >= _duration;
    }

    public override void step(float dt)
    {
        // The first step always reports progress 0 whatever dt is, so the start state is drawn
        // before any time passes.
        if (_firstTick)
        {
            _firstTick = false;
            _elapsed = 0;
        }
        else
        {
            _elapsed += dt;
        }

        // Progress is capped at 1; for example 0.6 elapsed over 0.5 gives 1.
        update(Math.Min(1, _elapsed / _duration));
    }

    public override void startWithTarget(UnityEngine.GameObject target)
    {
        base.startWithTarget(target);
        _elapsed = 0;
        _firstTick = true;
    }

    /// <summary>
    /// Jumps straight to the end state, used when the duration was zero.
    /// </summary>
    protected void updateImmediatly()
    {
        _firstTick = false;
        _elapsed = _duration;
        update(1);
    }
}
