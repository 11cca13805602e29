using UnityEngine;

/// <summary>
/// класс реализации атаки dropCick
/// Имя атаки: dropCick
/// За что отвечает: ГГ в прыжке бьет противника, тот падает и встает
/// </summary>
public class DropCickAttack: BaseAttack
{
    public DropCickAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}
    
    /// <summary>
    /// запускаем атаку на противника
    /// </summary>
    protected override void attackUnit(UnitProxy enemy)
    {
		// отмечаем врага как атакуемого
		setAttackUnit(enemy, true);
         
        Vector3 position = correctUnitPosition(enemy);
        // 0f * attackTime is always 0, so the jump starts immediately.
        Action[] actions = { new TimeAction(0f * metadata.attackTime),
                                   new MoveAction(0.3f,position)};
                              
        sourceUnit.isFlying = true;
        sourceUnit.runAttackAnimation(animation);
        sourceUnit.runAction(new Sequence(actions));
        float time = enemy.animationUnit.animation[enemy.metadata.standUpAnimation.name].length;
        // Во время удара вместо урона показываем кровь
        // Урон отнимется после того как удар закончился
        Action[] enemyActions = { 
                        new TimeAction(0.3f),
                        bloodWithHitAttackAnimation(enemy),
                        new ChangeStatusAction(0f,enemy,UnitStatus.kFall, 0f),
                        playAttackSoundSpawn,
                        setDamageAction(enemy),
                        new TimeAction(0.5f),
                        new ChangeStatusAction(time,enemy,UnitStatus.kStandUp, 0f),
                        new ChangeStatusAction(0f,enemy,UnitStatus.kIdle, 0f),                        
                         };
        enemy.runAnimationAction(new Sequence(enemyActions));  
    }

    /// <summary>
    /// позиция ГГ рядом с врагом
    /// </summary>
    protected Vector3 correctUnitPosition(UnitProxy enemy)
    {
        Vector3 position = enemy.position;
        // Places the source one sizeWidthByEnemy behind the enemy, against its own xDirection.
        // Example: xDirection 1, width 0.5 gives enemy.x - 0.5, then clamped.
        position.x += sizeWidthByEnemy(enemy) * -sourceUnit.xDirection;
        return GameFacade.instance.correctUnitPosition(position);
    }
}
