/*
 * Moves the target's world position from where it is at start to the given end position by mapping
 * VectorAction's vector onto transform.position.
 */
using UnityEngine;

public class MoveAction : VectorAction
{
    public MoveAction(float duration, Vector3 endMove)
        : base(duration, endMove)
    {

    }

    public override void dealloc()
    {
        base.dealloc();
    }

    public override void stop()
    {
        base.stop();
    }

    protected override Vector3 vectorValue
    {
        get
        {
            return _target.transform.position;
        }
        set
        {
            _target.transform.position = value;
        }
    }
}
