using UnityEngine;

/// <summary>
/// Turnbuckle dive: the unit runs to the ropes on its own side of the ring, level with the enemy
/// in depth, turns to the enemy and dives at it from there.
/// </summary>
public class RopeTurnbackleAttackCommand : AttackCommand
{
    private const float kRopeReachDistance = 0.05f;

    public RopeTurnbackleAttackCommand(BaseAttack attack, UnitProxy enemy)
        : base(attack, enemy)
    {
    }

    protected override bool handleMoveToNearestAttackPosition()
    {
        if (GameFacade.instance.isSelectedComboAttack)
        {
            return false;
        }
        if (enemy.isDied)
        {
            return true;
        }

        unit.speedK = 8;

        Vector4 ringBorders = GameFacade.instance.ringBordersByUnitPosition(unit.position);
        float ropeX = unit.position.x < 0 ? ringBorders.x : ringBorders.z;
        float offsetX = ropeX - unit.position.x;
        float offsetZ = enemy.position.z - unit.position.z;

        float moveX = Mathf.Abs(offsetX) <= kRopeReachDistance ? 0 : MathUtil.sign(offsetX);
        float moveZ = Mathf.Abs(offsetZ) <= kRopeReachDistance ? 0 : MathUtil.sign(offsetZ);

        if (moveX != 0 || moveZ != 0)
        {
            unit.move(moveX, moveZ);
            return false;
        }

        unit.xDirection = enemy.position.x - unit.position.x;
        return true;
    }
}
