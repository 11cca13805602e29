using UnityEngine;

/// <summary>
/// класс реализации атаки ClotheslineAttack
/// Имя атаки: ClotheslineAttack
/// За что отвечает: ГГ бьет противника, играет звук, противник падает и встает
/// </summary>
public class ClotheslineAttack : InfightingAttack
{
    public ClotheslineAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}

    /// <summary>
    /// готовность атаки к запуску. возвращает всегда 1, потому она не зависит от перезарядки
    /// </summary>
    public override float respawnFactor
    {
        // Always 1, so the respawnFactor < 1 recharge check never blocks this attack.
        get {  return 1f; }
    }
   
    /// <summary>
    /// Бьем выбранного зомби
    /// </summary>    
    protected override void attackUnit(UnitProxy enemy)
    {
		// отмечаем врага как атакуемого
		setAttackUnit(enemy, true);
        
        Vector3 unitPosition = sourceUnit.transform.position;
        // Moves the unit by its distance to the enemy, keeping 0.4 in the facing direction.
        // Example: source at 2, enemy at 0, positive scale gives x -= 2 - 0 - 0.4, so x drops by
        // 1.6.
        unitPosition.x -= sourceUnit.position.x - enemy.position.x - 0.4f * MathUtil.sign(sourceUnit.transform.localScale.x);
        unitPosition.y += 0.5f;
        // The 0.5 lift is applied before clamping, so the clamp can cancel it.
        unitPosition = GameFacade.instance.correctUnitPosition(unitPosition);
        
        // The hop starts after 10% of the attack animation.
        Action[] actions = { new TimeAction(animationDuration * 0.1f),
                                   new MoveSinAction(0.3f, unitPosition, 0.3f, 0.3f)};
        sourceUnit.runAction(new Sequence(actions));
         
        sourceUnit.runAttackAnimation(animation);
        
        // The stand-up status lasts exactly as long as the enemy's stand-up clip, so that clip
        // must exist in the enemy's animation component.
        float time = enemy.animationUnit.animation[enemy.metadata.standUpAnimation.name].length;
        GameFacade.soundController.playGameSound(soundName, -1f);
        // Damage lands at the attackTime fraction of the animation, then fall, blood, 0.5 s on the
        // ground, stand up, idle.
        Action[] enemyActions = {  
                               new TimeAction(animationDuration * metadata.attackTime),
                               setDamageAction(enemy),
                               new ChangeStatusAction(0f,enemy,UnitStatus.kFall, 0f),
                               bloodWithHitAttackAnimation(enemy),
                               new TimeAction(0.5f),
                               new ChangeStatusAction(time,enemy,UnitStatus.kStandUp, 0f),
                               new ChangeStatusAction(0f,enemy,UnitStatus.kIdle, 0f), 
                        };
        enemy.runAnimationAction(new Sequence(enemyActions));
    }
}
