using UnityEngine;
/// <summary>
/// Класс реализации атаки huricanranafinal
/// Имя атаки: huricanranafinal
/// За что отвечает: атака может отбрасывать врагов за пределы ринга
/// в зависимости от расположения врага относительно центра ринга атака имеет несколько видоизменений  
/// </summary>
public class HuricanranaAttack : ThrowZombieAttack
{	
    public HuricanranaAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata){}

    /// <summary>
    /// данный метод вызывается, если атака сработала в центре рингу
    /// </summary>
    public void onFallDownHead(UnitProxy enemy,Vector3 standUpOffset)
    {
        // Only dead enemies are moved to the stand-up point here. Living ones stay where the throw
        // left them.
        if (!isDiedEnemy(enemy))
            return;
        enemy.runAction(new MoveAction(0.1f, standUpOffset));
    }
    
    /// <summary>
    /// данный метод вызывается, если атака сработала за пределами рингу
    /// </summary>
    public void onFallDownHeadOutSideRing(UnitProxy enemy,Vector3 standUpOffset)    
    {   
		// время падения: за пределами ринга дольше
        float fallDuration = enemy.isOutOfRing ? 0.2f : 0.1f;
        enemy.runAction(new FallAction(fallDuration, standUpOffset));
    }
    

    /// <summary>
    /// враг считается за пределами ринга, если он дальше 0.25 от центра в направлении отбрасывания
    /// </summary>
    public override bool isOutSideAttackByEnemy(UnitProxy enemy, float enemyXDirection)
    {
        // Only exact directions of 1 or -1 count. Example: direction 1 and x 0.3 is outside, x 0.2
        // is inside; && binds before ||.
        return enemyXDirection == 1f && enemy.position.x >= 0.25f || (enemyXDirection == -1f && enemy.position.x <= -0.25f);
    }
    
    /// <summary>
    /// атакуем
    /// </summary>
    protected override void attackUnit(UnitProxy enemy)
    {
		// отмечаем врага как атакуемого
		setAttackUnit(enemy, true);
		
        // Uses the enemy's own facing as the throw direction.
        bool isOutSideAttack = isOutSideAttackByEnemy(enemy, enemy.xDirection);	// проверяем, находится ли враг за границами рингу
        enemy.isFlying = true;
        sourceUnit.isFlying = true;
        enemy.isOutOfRing = isOutSideAttack;
        // оффсет для отбрасывания
        Vector3 offsetPosition = correctEnemyPosition(enemy);
        // Throw length is 2.4 enemy widths when alive, 3.2 for a dead zombie, 1.8 for other dead
        // units. Example: width 0.5, direction 1, alive gives x += 1.2.
        float offsetOnAttack = 2.4f; 
        if(isDiedEnemy(enemy))
            offsetOnAttack = enemy.isZombie ? 3.2f : 1.8f;
        offsetPosition.x += enemy.xDirection * enemy.sizeWidth * offsetOnAttack; 	// оффсет
        
        offsetPosition.y = enemy.isOutOfRing ? 0f : 0.35f;
        // Overrides the previous line only for zombies out of the ring. Landing heights are 0.35
        // in the ring, 0 outside, 0.1 for zombies outside.
        offsetPosition.y = enemy.isOutOfRing && enemy.isZombie ? 0.1f : offsetPosition.y;
        
				// оффсет для встаяния
        Vector3 standUpOffset = correctEnemyPosition(enemy); 	// оффсет для встаяния (влияет на конечную позицию после отталкивания)
        if (enemy.isOutOfRing)
            standUpOffset.y = 0f;
        else
           standUpOffset.y = enemy.isBigZombie ? 0.2f : 0.3f; 
		
        // Keeps thrown-out zombies at least 0.63 from centre, then rebuilds the throw offset from
        // the clamped point. Example: direction -1, stand-up x -0.4 becomes -0.63.
        if (enemy.isOutOfRing && enemy.isZombie)
        {
            if (offsetPosition.x <= 0f)
            {
                standUpOffset.x = System.Math.Min(standUpOffset.x, 0.63f * enemy.xDirection);
                offsetPosition.x = standUpOffset.x + enemy.xDirection * enemy.sizeWidth * offsetOnAttack;
            }
            else
            {
                standUpOffset.x = System.Math.Max(standUpOffset.x, 0.63f * enemy.xDirection);
                offsetPosition.x = standUpOffset.x + enemy.xDirection * enemy.sizeWidth * offsetOnAttack;
            }
        }
        // Same rule with 0.8 for big zombies, branching on the stand-up x. If both flags hold,
        // this runs after the zombie clamp and overrides it.
        if (enemy.isOutOfRing && enemy.isBigZombie)
        {
            if (standUpOffset.x <= 0f)
            {
                standUpOffset.x = System.Math.Min(standUpOffset.x, 0.8f * enemy.xDirection);
                offsetPosition.x = standUpOffset.x + enemy.xDirection * enemy.sizeWidth * offsetOnAttack;
            }
            else
            {
                standUpOffset.x = System.Math.Max(standUpOffset.x, 0.8f * enemy.xDirection);
                offsetPosition.x = standUpOffset.x + enemy.xDirection * enemy.sizeWidth * offsetOnAttack;
            }
        }

        // выполнение действий
        float attackTime = 1.5f;
        float animSpeed = 4f;  // передаем скорость в анимацию атаки (прыжка во время удара)
        AnimationAction actionForEnemy = new AnimationAction(attackName, animSpeed, attackTime);
        enemy.runAnimationAction(actionForEnemy);
        // The source animation plays at 1.75, which is attackTime 1.5 plus 0.25. The enemy
        // animation runs for at most 4 s.
        animation.speed = attackTime + 0.25f;
        sourceUnit.isFlying = true;
        sourceUnit.runAttackAnimation(animation);

        // движения персонажа: задержка, переход к врагу. Полет персонажа
        Action[] actions = { new TimeAction(0.1f),
                                    new MoveAction(0.2f,correctUnitPosition(enemy))};
        sourceUnit.runActions(actions);
       
        // для события при падении врага
        object[] offsetFallArray = {enemy, offsetPosition};  // офсет для влетания врага
        object[] standUpOffsetArray = {enemy, standUpOffset}; 	// офсет для встаяния врага
        // прочие параметры события
        attackTime = isDiedEnemy(enemy)&&!enemy.isZombie ? 0.5f : actionForEnemy.speed; // скорость врага при спуске (ускоряем при смерти)
        object[] slowSpeedArray = {actionForEnemy, attackTime}; // анимация врага и ее скорость при спуске
        float wait = enemy.isZombie ? 0.6f : 0.7f; // задержка до падени 

        // Delay before damage: 0.28 alive, 0.1 dead, 0.1 for big zombies, at least 0.2 outside the
        // ring. Example: a living big zombie thrown out gets 0.1, raised to 0.2.
        float fallDelay = !isDiedEnemy(enemy) ? 0.28f : 0.1f; // задержка падения, чтобы можно было нанести урон
        fallDelay = enemy.isBigZombie ? 0.1f : fallDelay;
        fallDelay = isOutSideAttack ? System.Math.Max(fallDelay, 0.2f) : fallDelay;
        // These strings must match the public method names above, because they are called by name.
        string fallFunctionName = isOutSideAttack ? "onFallDownHeadOutSideRing" : "onFallDownHead"; // название метода падения при офсетах за или в рингу
        Action[] enemyActions = {   // задержка -> замедление спуска -> падение -> звук -> задержка -> подъем -> урон -> задержка -> ожидание -> включение юнита  
                                new TimeAction(wait),new SendMessageAction(this,"onFallSlowSpeed",slowSpeedArray),
                                new SendMessageAction(this,fallFunctionName,standUpOffsetArray),
                                playAttackSoundSpawn,
                                new TimeAction(fallDelay),
                                new SendMessageAction(this, "onStandUp", offsetFallArray),
                                setDamageAction(enemy),
                                new TimeAction(1f),
                                new ChangeStatusAction(0f,enemy,UnitStatus.kIdle, 0f),
                                new SendMessageAction(this,"onEnableUnit", offsetFallArray)
                        };
        enemy.runAction(new Sequence(enemyActions));
    }
    
    // переопределенное свойство, возвращающее пустой список имен
    protected override string[] headNames { get { return new string[0]; } }
    

	// переопределенный метод, чтобы установить ширину для врагов
    protected override float sizeWidthByEnemy(UnitProxy enemy) 
    {
        // 80% of the enemy width, used for the source's approach position.
        return enemy.sizeWidth * 0.8f;
    }
    
    /// <summary>
    /// исправление позиции юнита
    /// </summary>
    protected Vector3 correctUnitPosition(UnitProxy enemy)
    {
        Vector3 position = enemy.position;
        position.x += sizeWidthByEnemy(enemy) * -sourceUnit.xDirection;
        return GameFacade.instance.correctUnitPosition(position);
    }	
    
	// переопределенный метод, чтобы назначить переменную position на позицию врага
    protected override Vector3 correctEnemyPosition(UnitProxy enemy) 
    {
        // Returns the raw enemy position without the GameFacade clamp that correctUnitPosition
        // applies.
        return enemy.position;
    }
}
