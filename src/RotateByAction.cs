using UnityEngine;

/// <summary>
/// Rotates by a relative amount, spread over the duration by the progress value.
/// </summary>
public class RotateByAction : RotateAction
{
    public RotateByAction(float duration, Vector3 byRotate)
        : base(duration, byRotate)
    {

    }

    public override void startWithTarget(GameObject target)
    {
        // The offset is saved before the base start turns it into an offset to an end value.
        Vector3 offset = _offset;
        base.startWithTarget(target);
        _offset = offset;
    }

    protected override void updateVector(float time)
    {
        vectorValue = _start + VectorUtils.scaleVector(_offset, time);
    }
}
