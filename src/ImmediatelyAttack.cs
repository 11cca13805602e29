/// <summary>
/// класс атак, которые не идут с каким либо условием удара.
/// </summary>
public class ImmediatelyAttack: BaseAttack
{
    public ImmediatelyAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}

    
    /// <summary>
    /// атакует, если юнит не занят и атака перезарядилась
    /// </summary>
    public override bool attack(UnitProxy enemy)
    {
        // A busy unit or an incomplete recharge refuses the attack and leaves the recharge
        // untouched.
        if (sourceUnit.isBusy || this.respawnFactor < 1f)
            return false;
        
        // The recharge resets before the attack runs, so subclasses must run refusal checks before
        // calling base.attack.
        resetRespawn(); // сбрасываем перезарядку
        immedieateAttack(); // атакуем
        return true;
    }
    
    /// <summary>
    /// метод, реализующийся в потомках и атакующий без условий
    /// </summary>
    protected virtual void immedieateAttack() { return; }

}
