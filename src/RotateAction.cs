/*
 * Rotates the target from its current Euler angles to the given ones, setting each step's rotation
 * from identity so that angles do not accumulate.
 */
using UnityEngine;

public class RotateAction : VectorAction
{
    public RotateAction(float duration, Vector3 endRotate)
        : base(duration, endRotate)
    {

    }

    public override void dealloc()
    {
        base.dealloc();
    }

    protected override Vector3 vectorValue
    {
        get
        {
            return _target.transform.rotation.eulerAngles;
        }
        set
        {
            _target.transform.rotation = Quaternion.identity;
            _target.transform.Rotate(value);
        }
    }
}
