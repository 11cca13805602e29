/*
 * Sets the target's local scale to the end scale as the action starts, through ScaleAction's
 * clamped setter, and finishes at once.
 */
using UnityEngine;

public class ImmediatelyScaleAction : ScaleAction
{
    public ImmediatelyScaleAction(Vector3 endScale)
        : base(0, endScale)
    {

    }

    public override void startWithTarget(UnityEngine.GameObject target)
    {
        base.startWithTarget(target);
        vectorValue = _start + _offset;
    }

    public override void update(float time)
    {
    }

    public override bool isDone()
    {
        return true;
    }
}
