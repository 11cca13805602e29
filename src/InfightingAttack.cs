/*
 * Lands a close-range blow that knocks the enemy down. The attacker plays its attack animation
 * while the enemy runs one timed sequence of hit effects and status changes.
 */
using System;
public class InfightingAttack : BaseAttack
{

	public InfightingAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	protected override void attackUnit(UnitProxy enemy) {
		this.setAttackUnit(enemy, true);
		this.sourceUnit.runAttackAnimation(this.animation);
		float standUpDuration = enemy.animationUnit.animation[enemy.metadata.standUpAnimation.name].length;
		// The hit waits animationDuration * attackTime, e.g. 1.2 * 0.5 = 0.6 s. The stand-up
		// status then lasts the enemy's full stand-up clip.
		Action[] actions = new Action[] { new TimeAction(this.animationDuration * this.metadata.attackTime), this.bloodWithHitAttackAnimation(enemy), this.playAttackSoundSpawn, this.setDamageAction(enemy), new ChangeStatusAction(0f, enemy, UnitStatus.kFall, 0f), new TimeAction(0.5f), new ChangeStatusAction(standUpDuration, enemy, UnitStatus.kStandUp, 0f), new ChangeStatusAction(0f, enemy, UnitStatus.kIdle, 0f) };
		enemy.runAnimationAction(new Sequence(actions));
	}
}
