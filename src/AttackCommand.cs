/*
 * Moves a unit toward an attack position beside an enemy, then attacks. Each handle call takes one
 * step. The attack is tried only in a call where no step is left, and the command finishes once
 * that attack step returns true.
 */
using UnityEngine;

public class AttackCommand : BaseCommand
{
    protected BaseAttack _attack;
    protected UnitProxy _enemy;

    public AttackCommand(BaseAttack attack, UnitProxy enemy)
    {
        _attack = attack;
        _enemy = enemy;
    }

    public override void dealloc()
    {
        _attack = null;
        _enemy = null;
        base.dealloc();
    }

    public override bool handle()
    {
        if (_isDone) return base.handle();

        // The && chain means handleAttack runs only when the move step returns true, so an attack
        // never fires mid-approach.
        _isDone = !unit.isBusy && unit.status != UnitStatus.kAttack && handleMoveToNearestAttackPosition() && handleAttack();

        return base.handle();
    }

    protected UnitProxy enemy { get { return _enemy; } }
    protected BaseAttack attack { get { return _attack; } }

    protected virtual bool handleAttack()
    {
        // Resets the speed multiplier that the approach raised to 8.
        unit.speedK = 1;

        // Returning false keeps the command pending, so the attack is retried on a later handle.
        if (GameFacade.instance.isSelectedComboAttack || _enemy.status == UnitStatus.kAttacked) return false;

        if (_attack.respawnFactor < 1 || _enemy.isDied) return true;
        _enemy.stopAllActions();
        _enemy.status = UnitStatus.kIdle;
        if (_attack.attack(_enemy) && GameConstants.RESPAWN_ATTAKS)
        {
            // Clears the selection only when it points at this attack and keeps any other index.
            unit.selectedAttackIndex = (unit.selectedAttackIndex == _attack.index) ? -1 : unit.selectedAttackIndex;
            unit.selectedRopeAttackIndex = -1;

            GameFacade.instance.achivementsController.fireAttackAction(attack);
            GameFacade.instance.view.attackPanelController.updateSelectedButtons();
        }
        return true;
    }

    /// <summary>
    /// Past maxDistance it returns a unit step toward the target (offset 5, max 3 gives 1). Inside
    /// minDistance it returns minDistance away (offset 0.5, min 1 gives -1). Otherwise it returns
    /// 0.
    /// </summary>
    protected float offsetByMaxMinDistance(float offsetValue, float maxDistance, float minDistance)
    {
        if (Mathf.Abs(offsetValue) >= maxDistance) return MathUtil.sign(offsetValue - maxDistance * MathUtil.sign(offsetValue));
        if (Mathf.Abs(offsetValue) < minDistance) return -minDistance * MathUtil.sign(offsetValue);
        return 0;
    }

    protected virtual float offsetXByMaxMinDistance(float offsetValue, float maxDistance, float minDistance)
    {
        return offsetByMaxMinDistance(offsetValue, maxDistance, minDistance);
    }

    protected virtual bool handleMoveToNearestAttackPosition()
    {
        if (GameFacade.instance.isSelectedComboAttack) return false;
        if (_enemy.isDied) return true;

        unit.speedK = 8;

        var offsetExceptY = new Vector2(_enemy.position.x - unit.position.x, _enemy.position.z - unit.position.z);

        // x caps reach along x, z is the minimum along x, and y caps reach along z.
        var distances = _enemy.isZombie ? _attack.attackDistance1 : _attack.attackDistance2;

        offsetExceptY.x = offsetXByMaxMinDistance(offsetExceptY.x, distances.x, distances.z);
        offsetExceptY.y = offsetByMaxMinDistance(offsetExceptY.y, distances.y, 0);

        var checkPosition = unit.position;
        checkPosition.x += offsetExceptY.x;
        checkPosition.z += offsetExceptY.y;

        // If border correction would change the target x, the enemy is pushed 3 against the step
        // direction with collision off, and its flag is then restored.
        if(checkPosition.x != GameFacade.instance.correctUnitPosition(checkPosition).x)
        {
            var sign = MathUtil.sign(offsetExceptY.x);

            var isCollide = enemy.isCollide;
            enemy.isCollide = false;

            enemy.move(-3 * sign, 0);

            enemy.isCollide = isCollide;
        }

        unit.move(offsetExceptY.x, offsetExceptY.y);

        return (offsetExceptY.x == 0) && (offsetExceptY.y == 0);
    }
}
