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
        // The value given is the amount to turn by, not an end value to measure from the start.
        base.startWithTarget(target);
        _offset = _end;
    }
}
