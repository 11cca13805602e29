using UnityEngine;

/// <summary>
/// Rotates by a relative amount, adding a fixed slice on each update call instead of interpolating.
/// </summary>
public class RotateByAction : RotateAction
{
    public RotateByAction(float duration, Vector3 byRotate)
        : base(duration, byRotate)
    {

    }

    public override void startWithTarget(GameObject target)
    {
        // The offset is saved before the base start turns it into a relative offset, then divided
        // by the duration.
        Vector3 offset = _offset;
        base.startWithTarget(target);
        _offset = offset / duration;
    }

    protected override void updateVector(float time)
    {
        vectorValue += _offset;
    }
}
