using UnityEngine;

/// <summary>
/// Rope clothesline: the unit first runs to the ropes on its own side of the ring, bounces off
/// them and only then runs at the enemy and strikes.
/// </summary>
public class RopeClotheslineAttackCommand : AttackCommand
{
    private const float kRopeReachDistance = 0.05f;

    private bool _isBouncedFromRope;

    public RopeClotheslineAttackCommand(BaseAttack attack, UnitProxy enemy)
        : base(attack, enemy)
    {
        _isBouncedFromRope = false;
    }

    protected override bool handleMoveToNearestAttackPosition()
    {
        if (_isBouncedFromRope || GameFacade.instance.isSelectedComboAttack || enemy.isDied)
        {
            return base.handleMoveToNearestAttackPosition();
        }

        unit.speedK = 8;

        Vector4 ringBorders = GameFacade.instance.ringBordersByUnitPosition(unit.position);
        // The ropes behind the unit: left border for a unit left of centre, right border otherwise.
        float ropeX = unit.position.x < 0 ? ringBorders.x : ringBorders.z;
        float offsetX = ropeX - unit.position.x;

        if (Mathf.Abs(offsetX) <= kRopeReachDistance)
        {
            _isBouncedFromRope = true;
            return false;
        }

        unit.move(MathUtil.sign(offsetX), 0);
        return false;
    }
}
