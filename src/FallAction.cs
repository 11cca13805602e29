/*
 * Moves the target to the end point along a falling curve.
 */
using UnityEngine;

public class FallAction : MoveAction
{
    public FallAction(float duration, Vector3 endMove)
        : base(duration, endMove)
    {
    }

    protected override void updateVector(float time)
    {
        Vector3 pos = _start;
        pos.x += Mathf.Sin(time * 0.5f * Mathf.PI) * _offset.x;
        pos.z += Mathf.Lerp(0, _offset.z, time);

        // Clamping to 0.5 keeps y at the start for the first half; after that it speeds up toward
        // the end y.
        time = Mathf.Clamp(time, 0.5f, 1);

        pos.y += time == 1 ? _offset.y : -Mathf.Sin(time * Mathf.PI) * _offset.y + _offset.y;
        vectorValue = pos;
    }
}
