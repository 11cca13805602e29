/*
 * Basic zombie hit: starts the attacker's animation and, halfway through its duration (e.g. 0.4 s
 * of 0.8 s), applies damage and plays the sound.
 */
using System;
public class ZombieAttack : BaseAttack
{

	public ZombieAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	protected override void attackUnit(UnitProxy enemy) {
		this.sourceUnit.runSingleAnimation(this.animation);
		Action[] actions = new Action[] { new TimeAction(this.animationDuration * 0.5f), this.setDamageAction(enemy), this.playAttackSound };
		enemy.runAnimationAction(new Sequence(actions));
	}
}
