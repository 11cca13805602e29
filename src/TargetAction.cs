/*
 * Runs a wrapped action on another GameObject instead of its own target, passing step, update,
 * isDone and stop straight through.
 */
using UnityEngine;

public class TargetAction : Action
{
    private GameObject _otherTarget;
    private Action _action;

    public TargetAction(Action action, GameObject target)
    {
        _otherTarget = target;
        _action = action;
    }

    public override void dealloc()
    {
        _otherTarget = null;
        _action = null;
        base.dealloc();
    }

    public override void startWithTarget(GameObject target)
    {
        // The wrapped action starts on the stored object; this action's own target is only
        // recorded in the base.
        _action.startWithTarget(_otherTarget);
        base.startWithTarget(target);
    }

    public override void step(float dt)
    {
        _action.step(dt);
    }

    public override void update(float time)
    {
        _action.update(time);
    }

    public override bool isDone()
    {
        return _action.isDone();
    }

    public override void stop()
    {
        _action.stop();
    }
}
