/*
 * Pile driver: both units are marked flying, the enemy is snapped to the grip point, and after 1 s
 * both arc to landing spots derived from the attacker's position. The attacker's jump, the enemy's
 * sequence and the delayed sound run as separate actions started together. The sound sequence runs
 * on the enemy.
 */
using System;
using UnityEngine;
public class PileDriverAttack : InfightingAttack
{

	public PileDriverAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	protected override void attackUnit(UnitProxy enemy) {
		this.setAttackUnit(enemy, true);
		Vector3 sourceLandingPosition = this.sourceUnit.position;
		// The attacker lands 0.5 back from its facing, corrected by correctUnitPosition, and the
		// enemy lands one enemy width forward of that. With facing +1, x 1.0, width 0.4 and no
		// correction: 0.5, then 0.9.
		sourceLandingPosition.x -= MathUtil.sign(this.sourceUnit.xDirection) * 0.5f;
		sourceLandingPosition = GameFacade.instance.correctUnitPosition(sourceLandingPosition);
		Vector3 enemyLandingPosition = sourceLandingPosition;
		enemyLandingPosition.x += MathUtil.sign(this.sourceUnit.xDirection) * enemy.sizeWidth;
		Action[] actions = new Action[] { new TimeAction(1f), new MoveSinAction(0.3f, sourceLandingPosition, 0.3f, 0.3f) };
		Sequence sourceJumpSequence = new Sequence(actions);
		Action[] actions2 = new Action[] { new TimeAction(1f), this.playAttackSound };
		Sequence soundSequence = new Sequence(actions2);
		this.sourceUnit.runAction(sourceJumpSequence);
		this.sourceUnit.runAttackAnimation(this.animation);
		this.sourceUnit.isFlying = true;
		enemy.isFlying = true;
		// 0.1 s snap plus 0.9 s wait, so the enemy's 0.3 s arc starts at the same 1 s mark as the
		// attacker's.
		Action[] actions3 = new Action[] { 
			new MoveAction(0.1f, this.correctEnemyPosition(enemy)), 
			new TimeAction(0.9f), new MoveSinAction(0.3f, enemyLandingPosition, 0.3f, 0.3f), 
			this.setDamageAction(enemy), 
			this.bloodWithHitAttackAnimation(enemy), 
			new TimeAction(0.5f), 
			new ChangeStatusAction(0f, enemy, UnitStatus.kIdle, 0f) 
		};
		Sequence enemySequence = new Sequence(actions3);
		Action[] actions4 = new Action[] { new AnimationAction("Piledriver", 6f, 1f) };
		enemy.runAnimationActions(actions4);
		enemy.runAction(enemySequence);
		enemy.runAction(soundSequence);
	}
}
