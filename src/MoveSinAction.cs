/*
 * Moves the target linearly in x and z while y follows an arc.
 */
using System;
using UnityEngine;

public class MoveSinAction : MoveAction
{
    private float _ascent;
    private float _descent;

    public MoveSinAction(float duration, Vector3 endMove, float ascent, float descent)
        : base(duration, endMove)
    {
        _ascent = ascent;
        _descent = descent;
    }

    protected override void updateVector(float time)
    {
        Vector3 pos = _start + VectorUtils.scaleVector(_offset, time);
        float length = Math.Abs(_ascent - _descent);
        length = time <= 0.5 ? 0 : length;
        // y ignores the end point: it peaks at start + ascent at progress 0.5 and ends at start −
        // |ascent − descent|, for example 2 below the start for ascent 3 and descent 1.
        pos.y = _start.y + Mathf.Sin(Mathf.PI * time) * _ascent - Mathf.Sin(Mathf.PI * (time - 0.5f)) * length;
        vectorValue = pos;
    }
}
