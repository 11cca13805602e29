/*
 * Sets the target's x scale to the progress, growing from 0 to 1 when extending and shrinking from
 * 1 to 0 otherwise.
 */
using UnityEngine;

public class ScaleXAction : ActionInterval
{
    private bool _isExtend;

    public ScaleXAction(float duration, bool isExtend)
        : base(duration)
    {
        _isExtend = isExtend;

    }

    public override void update(float time)
    {
        time = _isExtend ? time : 1 - time;
        GameObjectUtils.setXScale(_target, time);
        base.update(time);
    }
}
