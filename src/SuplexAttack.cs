/*
 * Suplex throw built on ThrowZombieAttack. attackUnit decides whether the enemy lands outside the
 * ring, computes a grip point and a landing point, then drives everything through one timed
 * sequence on the enemy. SendMessageAction steps call onFallSlowSpeed, one of two fall handlers,
 * onStandUpFromFront and onEnableUnitWithIsDied by name. Their argument arrays are built once
 * before the sequence starts. The fall-handler choice uses the outside result, and later offsets
 * read enemy.isOutOfRing, which is set from that same value.
 */
using System;
using UnityEngine;

public class SuplexAttack : ThrowZombieAttack
{

    public SuplexAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
    {
    }

    public override bool isOutSideAttackByEnemy(UnitProxy enemy, float enemyXDirection) {
        // An enemy facing -1 counts as outside at x >= 0.5, one facing +1 at x <= -0.5. Big
        // zombies use 0.2. Any other direction value, including 0, gives false.
        bool isOutside = ((enemyXDirection == -1f && enemy.position.x >= 0.5f) || (enemyXDirection == 1f && enemy.position.x <= -0.5f));
        if (enemy.isBigZombie) {
            isOutside = ((enemyXDirection == -1f && enemy.position.x >= 0.2f) || (enemyXDirection == 1f && enemy.position.x <= -0.2f));
        }
        return isOutside;
    }

    protected override void attackUnit(UnitProxy enemy) {
        this.setAttackUnit(enemy, false);
        bool isOutSideAttackByEnemy = this.isOutSideAttackByEnemy(enemy, enemy.xDirection);
        AnimationAction action = new AnimationAction(this.animation.name, 2.5f, 1.4f);
        enemy.runAnimationAction(action);
        enemy.isFlying = true;
        enemy.isOutOfRing = isOutSideAttackByEnemy;
        this.sourceUnit.isFlying = true;
        this.sourceUnit.stopAllActions();
        this.sourceUnit.runAttackAnimation(this.animation);
        Vector3 standUpOffset = this.correctEnemyPosition(enemy);
        // landingWidths is the landing distance in enemy widths: 2.5 in the ring, 3 outside. For big zombies
        // it is 2.5, or 1.8 if isDiedEnemy. With width 0.4, direction +1 and 2.5, the landing x
        // moves by -1.0.
        float landingWidths = (!isOutSideAttackByEnemy) ? 2.5f : 3f;
        if (enemy.isBigZombie) {
            landingWidths = ((!this.isDiedEnemy(enemy)) ? 2.5f : 1.8f);
        }
        standUpOffset.x -= enemy.xDirection * enemy.sizeWidth * landingWidths;
        Vector3 enemyPosition = this.correctEnemyPosition(enemy);

        if (enemy.isOutOfRing) {
            // Outside the ring, the landing y is 0.2 for zombies and 0 otherwise, and the grip
            // drops to 0. Inside, only big zombies are gripped 0.2 up.
            standUpOffset.y = (enemy.isZombie ? 0.2f : 0f);
            enemyPosition.y = 0f;
        }
        else {
            enemyPosition.y = (enemy.isBigZombie ? 0.2f : 0f);
        }
        if (enemy.isOutOfRing && enemy.isZombie) {
            // For ordinary zombies outside the ring, the grip x is kept at least 0.6 out on the
            // zombie's side. The landing point is then recomputed from the clamped x so it stays
            // landingWidths enemy widths away.
            enemyPosition.x = ((standUpOffset.x <= 0f) ? Math.Min(enemyPosition.x, -0.6f * enemy.xDirection) : Math.Max(enemyPosition.x, -0.6f * enemy.xDirection));
            standUpOffset.x = enemyPosition.x - enemy.xDirection * enemy.sizeWidth * landingWidths;
        }
        if (enemy.isOutOfRing && enemy.isBigZombie) {
            // An outside big zombie that isDiedEnemy lands 0.5 width further: 1.8 + 0.5 = 2.3
            // widths. Here the clamp follows the grip's own sign. With width 0.5, facing +1 and
            // grip -0.6, landing x = -0.6 - 0.5 * 2.3 = -1.75.
            landingWidths += ((!this.isDiedEnemy(enemy)) ? 0f : 0.5f);
            enemyPosition.x = ((enemyPosition.x <= 0f) ? Math.Min(enemyPosition.x, -0.6f * enemy.xDirection) : Math.Max(enemyPosition.x, -0.6f * enemy.xDirection));
            standUpOffset.x = enemyPosition.x - enemy.xDirection * enemy.sizeWidth * landingWidths;
        }

        // Both arrays take isDiedEnemy now, before setDamageAction runs in the sequence.
        object[] standUpArgs = new object[] { enemy, standUpOffset, this.isDiedEnemy(enemy) };
        object[] fallArgs = new object[] { enemy, enemyPosition, this.isDiedEnemy(enemy) };
        // A dying enemy's throw animation is slowed to 0.3 at the onFallSlowSpeed step. A living
        // one keeps the action's current speed.
        float speed = (!this.isDiedEnemy(enemy)) ? action.speed : 0.3f;
        object[] speedArgs = new object[] { action, speed };
        string fallFunctionName = (!isOutSideAttackByEnemy) ? "onFallDownHead" : "onFallDownHeadOutSideRing";
        // Timing: 0.1 s snap to grip, then 0.43 s (0.5 for big zombies) before the fall, then 0.15
        // s in the ring or 0.25 s outside before landing.
        float fallDelay = (!enemy.isBigZombie) ? 0.43f : 0.5f;
        float landingDelay = (!enemy.isOutOfRing) ? 0.15f : 0.25f;
        Action[] actions = new Action[] { 
            new MoveAction(0.1f, this.correctEnemyPosition(enemy)), 
            new TimeAction(fallDelay), 
            new SendMessageAction(this, "onFallSlowSpeed", speedArgs), 
            new SendMessageAction(this, fallFunctionName, fallArgs), 
            new TimeAction(landingDelay), 
            new SendMessageAction(this, "onStandUpFromFront", standUpArgs), 
            this.setDamageAction(enemy), 
            new ChangeStatusAction(0f, enemy, UnitStatus.kIdle, 0f), 
            new SendMessageAction(this, "onEnableUnitWithIsDied", standUpArgs) 
        };
        enemy.runAction(new Sequence(actions));
    }

    public void onFallDownHead(UnitProxy enemy, Vector3 enemyPosition, bool isDied) {
        // In the ring, only a dying enemy is moved to the grip point. A living one stays put until
        // onStandUpFromFront places it.
        if (isDied) {
            enemy.runAction(new MoveAction(0.1f, enemyPosition));
        }
    }

    /// <summary>
    /// This receives the grip position (fallArgs).
    /// </summary>
    public void onFallDownHeadOutSideRing(UnitProxy enemy, Vector3 enemyPosition, bool isDied) {
        // isDied is not used; every outside-ring fall runs the same 0.2 s FallAction.
        enemy.runAction(new FallAction(0.2f, enemyPosition));
    }

    public void onStandUpFromFront(UnitProxy enemy, Vector3 standupOffset, bool isDied) {
        GameFacade.soundController.playGameSound(this.soundName, -1f);
        // The enemy jumps straight to the landing point, wherever the fall left it.
        enemy.position = standupOffset;
        // A dying enemy plays its death-fly clip and gets damagedUnit here, before the sequence's
        // setDamageAction. A living one plays TurnbucklePart2.
        if (isDied) {
            enemy.animationUnit.animation.Play(enemy.metadata.deathFlyAnimation.name, PlayMode.StopAll);
            this.damagedUnit(enemy);
        }
        if (!isDied) {
            enemy.runAnimationAction(new AnimationAction("TurnbucklePart2", 2f, 1f));
        }
    }

    protected override string[] headNames {
        get {
            return new string[0];
        }
    }

    protected override float sizeWidthByEnemy(UnitProxy enemy) {
        // Non-zombies are held at 80% of their width, e.g. 0.5 becomes 0.4. Zombies use the base
        // sizing.
        return (!enemy.isZombie) ? (enemy.sizeWidth * 0.8f) : base.sizeWidthByEnemy(enemy);
    }
}
