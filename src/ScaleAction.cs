/*
 * Animates the target's local scale toward an end scale.
 */
using System;
using UnityEngine;

public class ScaleAction : VectorAction
{
    public ScaleAction(float duration, Vector3 endScale)
        : base(duration, endScale)
    {

    }

    protected override Vector3 vectorValue
    {
        get
        {
            return _target.transform.localScale;
        }
        set
        {
            // Any axis within 0.1 of zero is pushed to ±0.11 with its sign kept; an exact 0 stays
            // 0 because Math.Sign(0) is 0.
            value.x = Math.Abs(value.x) <= 0.1f ? 0.11f * Math.Sign(value.x) : value.x;
            value.y = Math.Abs(value.y) <= 0.1f ? 0.11f * Math.Sign(value.y) : value.y;
            value.z = Math.Abs(value.z) <= 0.1f ? 0.11f * Math.Sign(value.z) : value.z;
            _target.transform.localScale = value;
        }
    }
}
