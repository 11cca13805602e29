/*
 * Base for throw attacks. It holds the callbacks that subclasses invoke by name from
 * SendMessageAction steps, so names and parameter lists must match the argument arrays built
 * there. onStandUp picks the stand-up or death-fly animation, turns off its cross-fade and moves
 * the enemy.
 */
using UnityEngine;
public class ThrowZombieAttack : BaseAttack
{

	public ThrowZombieAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	public virtual void onFallSlowSpeed(AnimationAction animationAction, float speed) {
		animationAction.speed = speed;
	}

	public void onEnableUnit(UnitProxy enemy, Vector3 newPosition) {
		enemy.isLockDirection = false;
		enemy.isFlying = false;
	}

	public virtual bool isOutSideAttackByEnemy(UnitProxy enemy, float enemyXDirection) {
		return false;
	}

	public void onEnableUnitWithIsDied(UnitProxy enemy, Vector3 newPosition, bool isDied) {
		// isDied is ignored; this overload lets the same args array serve onStandUpFromFront.
		this.onEnableUnit(enemy, newPosition);
	}

	public virtual void onStandUp(UnitProxy enemy, Vector3 newPosition) {
		AnimationMetadata animationMetadata = (!this.isDiedEnemy(enemy)) ? enemy.metadata.standUpAnimation : enemy.metadata.deathFlyAnimation;
		animationMetadata.isCrossFade = false;
		enemy.runAnimationAction(enemy.animationActionByMetadata(animationMetadata));
		enemy.position = newPosition;
	}
}
