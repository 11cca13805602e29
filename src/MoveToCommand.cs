/*
 * Walks a unit toward a touched point clamped to the play area. Each handle call moves one unit
 * step per axis until the unit is within 0.1 on both axes.
 */
using UnityEngine;

public class MoveToCommand : BaseCommand
{
    private Vector3 _touchPosition;

    public MoveToCommand(Vector3 position)
    {
        var a = GameConstants.kUnitLeftTop;
        var b = GameConstants.kUnitRightBottom;

        // A touch at or above the area's top edge finishes the command without any move.
        if (position.z <= a.y)
        {
            _isDone = true;
            return;
        }

        // k ends up 1 at the bottom edge and 0 at the top, so the allowed x range shrinks by up to
        // 0.2 on each side toward the bottom.
        var k = (position.z - b.y) / (a.y - b.y);
        k = 1 - Mathf.Clamp01(k);

        a.x += 0.2f * k;
        b.x -= 0.2f * k;

        PhysicUtils.placeInBorder(ref position, a.x, b.x, a.y, b.y);

        _touchPosition = position;
    }

    public override bool handle()
    {
        if (_isDone) return base.handle();

        handleMoveToTouchPosition();

        return base.handle();
    }

    private float axisValueByOffset(float offsetValue)
    {
        return MathUtil.sign(offsetValue);
    }

    private void handleMoveToTouchPosition()
    {
        if (unit.isBusy || unit.status == UnitStatus.kAttack) return;

        var offsetExceptY = new Vector2(_touchPosition.x - unit.position.x, _touchPosition.z - unit.position.z);
        offsetExceptY.x = (Mathf.Abs(offsetExceptY.x) < 0.1f) ? 0 : axisValueByOffset(offsetExceptY.x);
        offsetExceptY.y = (Mathf.Abs(offsetExceptY.y) < 0.1f) ? 0 : axisValueByOffset(offsetExceptY.y);

        unit.move(offsetExceptY.x, offsetExceptY.y);

        if (offsetExceptY.x == 0 && offsetExceptY.y == 0)
        {
            _isDone = true;
            return;
        }
    }
}
