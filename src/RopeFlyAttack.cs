/*
 * Turnbuckle dive. attack refuses self-targets, null and out-of-ring enemies; respawnFactor is
 * fixed at 1 here, so the respawn check never blocks. attackUnit keeps the attacker immortal until
 * its animation chain ends. It runs two animation chains whose SendMessageAction steps call
 * onStandUp, onStandUpEnemy and onAnimationComplete by name, so those methods must keep their
 * names and parameter lists. Only big zombies get the extra repositioning in those callbacks.
 */
using System;
using UnityEngine;
public class RopeFlyAttack : BaseAttack
{

	public RopeFlyAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	public override bool attack(UnitProxy enemy) {
		bool result;
		if (object.ReferenceEquals(this.sourceUnit, enemy) || this.respawnFactor < 1f) {
			result = false;
		}
		else if (enemy == null || enemy.isOutOfRing) {
			result = false;
		}
		else {
			this.resetRespawn();
			this.attackUnit(enemy);
			result = true;
		}
		return result;
	}

	public void onStandUp(UnitProxy enemy) {
		if (!enemy.isDied && enemy.isBigZombie) {
			Vector3 position = this.sourceUnit.position;
			position.x -= 0.2f * this.sourceUnit.xDirection;
			position.y = 0.35f;
			// z goes 0.28 in front of the enemy unless isDiedEnemy, in which case the attacker
			// keeps its own z.
			position.z = ((!this.isDiedEnemy(enemy)) ? (enemy.position.z + 0.28f) : position.z);
			position = GameFacade.instance.correctUnitPosition(position);
			this.sourceUnit.runAction(new MoveAction(0.5f, position));
		}
	}

	public void onAnimationComplete() {
		this.sourceUnit.isImmortal = false;
	}

	public void onStandUpEnemy(UnitProxy enemy, bool isDied) {
		if (enemy.isBigZombie) {
			Vector3 position = enemy.position;
			if (isDied) {
				position.y += 0.2f;
				enemy.position = position;
			}
			else {
				// A living big zombie shifts 0.25 against its facing and 0.28 in z, then plays
				// TurnbucklePart2 at half speed. A dead one is only raised 0.2.
				position.x -= 0.25f * enemy.xDirection;
				position.z += 0.28f;
				enemy.position = position;
				enemy.animationUnit.animation.Play("TurnbucklePart2", PlayMode.StopAll);
				enemy.animationUnit.animation["TurnbucklePart2"].speed = 0.5f;
			}
		}
	}

	public override float respawnFactor {
        get {
            return 1f;
        }
    }
	

	protected override void attackUnit(UnitProxy enemy) {
		GameFacade.soundController.playGameSound(this.soundName, -1f);
		this.sourceUnit.isImmortal = true;
		Action[] actions = new Action[] { this.attackAnimationAction, new SendMessageAction(this, "onStandUp", new object[] { enemy }), this.sourceUnitChangeStatusAction(UnitStatus.kStandUp, 0f, 0.8f), this.sourceUnitChangeStatusAction(UnitStatus.kIdle, 0f, 0f), new SendMessageAction(this, "onAnimationComplete", null) };
		this.sourceUnit.runAnimationActions(actions);
		// For an enemy that isDiedEnemy, the TurnbucklePart1 step becomes a zero-length wait, so
		// the chain keeps the same steps.
		Action turnbucklePart1Action = (!this.isDiedEnemy(enemy)) ? new AnimationAction("TurnbucklePart1", 0.5f, 1f) : new TimeAction(0f);
		// Captured here, before setDamageAction runs, and passed to onStandUpEnemy.
		bool isDied = this.isDiedEnemy(enemy);
		Action[] enemyActions = new Action[] { 
			new AnimationAction("TurnbucklePart0", 0.5f, 1f), 
			this.bloodWithHitAttackAnimation(enemy), 
			turnbucklePart1Action, 
			this.setDamageAction(enemy), 
			new SendMessageAction(this, "onStandUpEnemy", new object[] { enemy, isDied }), 
			new TimeAction(0.5f), 
			new ChangeStatusAction(0f, enemy, UnitStatus.kIdle, 0f) 
		};
		enemy.runAnimationActions(enemyActions);
	}
}
