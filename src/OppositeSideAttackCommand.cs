/// <summary>
/// Approach for throws that send the enemy over the attacker: when the enemy stands where the
/// throw can take it out of the ring, the unit goes round to the enemy's outer side first. The
/// flag says whether the thrown enemy faces the same way as the attacker (true) or the attacker
/// (false), which decides the side the attack takes for an outside throw.
/// </summary>
public class OppositeSideAttackCommand : AttackCommand
{
    private bool _isSameDirection;

    public OppositeSideAttackCommand(BaseAttack attack, UnitProxy enemy, bool isSameDirection)
        : base(attack, enemy)
    {
        _isSameDirection = isSameDirection;
    }

    /// <summary>
    /// offsetValue is the enemy's x minus the unit's x. On the wrong side the unit keeps moving
    /// towards, and past, the enemy.
    /// </summary>
    protected override float offsetXByMaxMinDistance(float offsetValue, float maxDistance, float minDistance)
    {
        int attackSide = outsideAttackSide;
        int unitSide = -MathUtil.sign(offsetValue);
        if (attackSide == 0 || offsetValue == 0 || unitSide == attackSide)
        {
            return base.offsetXByMaxMinDistance(offsetValue, maxDistance, minDistance);
        }
        return attackSide;
    }

    /// <summary>
    /// The side of the enemy (-1 left, 1 right) from which the throw lands outside the ring, or 0
    /// when neither side does.
    /// </summary>
    private int outsideAttackSide
    {
        get
        {
            ThrowZombieAttack throwAttack = attack as ThrowZombieAttack;
            if (null == throwAttack)
            {
                return 0;
            }
            foreach (int side in new int[] { -1, 1 })
            {
                // An attacker on this side faces the enemy, towards -side.
                float enemyXDirection = _isSameDirection ? -side : side;
                if (throwAttack.isOutSideAttackByEnemy(enemy, enemyXDirection))
                {
                    return side;
                }
            }
            return 0;
        }
    }
}
