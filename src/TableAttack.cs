/*
 * Table slam: the enemy arcs to a spot outside the ring and lands on a table prefab spawned there.
 * Two sequences start together. One runs on the enemy: snap, wait, arc, onStandUp, damage, idle,
 * onEnableUnit. The other has no target; it slows the throw animation, breaks the table, fades it
 * and destroys it. Their timings are aligned so the break lands with the enemy. respawnFactor is 0
 * when a cage is used.
 */
using System;
using UnityEngine;
public class TableAttack : ThrowZombieAttack
{

	public TableAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	public override float respawnFactor {
		get {
			return (!GameFacade.instance.model.isUsedCage) ? base.respawnFactor : 0f;
		}
	}
	

	public void brokeTable(GameObject table) {
		GameFacade.soundController.playGameSound(this.soundName, -1f);
		table.animation.Play("brake" + MathUtil.random(1, 3));
	}

	public void destroyTable(GameObject table) {
		UnityEngine.Object.Destroy(table);
	}

	public override void onStandUp(UnitProxy enemy, Vector3 newPosition) {
		Vector3 position = enemy.position;
		// A zero component means keep. x 0 keeps the enemy's x, and a non-zero x replaces it. A
		// non-zero y is added to the current y. E.g. (1.7, 0, 0) sets x to 1.7 and leaves y.
		position.x = ((newPosition.x != 0f) ? newPosition.x : position.x);
		position.y += ((newPosition.y != 0f) ? newPosition.y : 0f);
		base.onStandUp(enemy, position);
	}

	protected override void attackUnit(UnitProxy enemy) {
		this.setAttackUnit(enemy, true);
		float nonZombieStandUpX = (!this.isDiedEnemy(enemy)) ? 1.7f : 1.8f;
		// Stand-up target: x 1.7 (1.8 if isDiedEnemy) for non-zombies, or 1.75 with 0.6 added to y
		// for zombies, mirrored by the attacker's facing.
		Vector3 standUpPosition = (!enemy.isZombie) ? new Vector3(nonZombieStandUpX, 0f, 0f) : new Vector3(1.75f, 0.6f, 0f);
		standUpPosition.x *= this.sourceUnit.xDirection;
		AnimationAction enemyAnimation = new AnimationAction(this.attackName, 2.5f, 0.5f);
		enemy.runAnimationAction(enemyAnimation);
		enemy.isFlying = true;
		enemy.isOutOfRing = true;
		this.sourceUnit.isFlying = true;
		this.sourceUnit.runAttackAnimation(this.animation);
		Vector3 standUpOffset = enemy.position;
		// Arc end: absolute x 2 for non-zombies or 1.8 for zombies, times the attacker's facing; y
		// is 0.2 or 0.6.
		standUpOffset.x = ((!enemy.isZombie) ? 2f : 1.8f);
		standUpOffset.x *= this.sourceUnit.xDirection;
		standUpOffset.y = ((!enemy.isZombie) ? 0.2f : 0.6f);
		object[] args = new object[] { enemy, standUpPosition };
		GameObject table = GameFacade.instance.factory.createPrefab("elements/table");
		Vector3 tablePosition = standUpOffset;
		tablePosition.y = 0.13f;
		// The table sits at y 0.13 under the landing spot. For non-zombies it is pulled 0.3 toward
		// x 0; zombies get no shift.
		tablePosition.x += ((!enemy.isZombie) ? (-0.3f * MathUtil.sign(standUpOffset.x)) : (-0f * MathUtil.sign(standUpOffset.x)));
		table.transform.position = tablePosition;
		Action[] actions = new Action[] { 
			new MoveAction(0.1f, this.correctEnemyPosition(enemy)), 
			new TimeAction(1.2f), 
			new MoveSinAction(1f, standUpOffset, 0.8f, 0.8f + standUpOffset.y + 0.2f), 
			new SendMessageAction(this, "onStandUp", args), 
			this.setDamageAction(enemy), 
			new TimeAction(1f), 
			new ChangeStatusAction(0f, enemy, UnitStatus.kIdle, 0f), 
			new SendMessageAction(this, "onEnableUnit", args) 
		};
		enemy.runAction(new Sequence(actions));
		// At 1.4 s the throw animation speed drops to 0.2 for non-zombies or 1 for zombies. A big
		// zombie that isDiedEnemy gets 0.3 more.
		float slowSpeed = (!enemy.isZombie) ? 0.2f : 1f;
		slowSpeed += ((!enemy.isBigZombie || !this.isDiedEnemy(enemy)) ? 0f : 0.3f);
		// The break comes at 1.4 + 0.82 = 2.22 s (2.21 for zombies), just before the enemy's arc
		// ends at 0.1 + 1.2 + 1 = 2.3 s.
		float breakDelay = (!enemy.isZombie) ? 0.82f : 0.81f;
		object[] speedArgs = new object[] { enemyAnimation, slowSpeed };
		object[] brakeArgs = new object[] { table };
		Action[] actions2 = new Action[] { 
			new TimeAction(1.4f), 
			new SendMessageAction(this, "onFallSlowSpeed", speedArgs), 
			new TimeAction(breakDelay), 
			new SendMessageAction(this, "brokeTable", brakeArgs), 
			new TimeAction(0.7f), 
			new TargetAction(new FadeOut(0.5f), table), 
			new DestroyObjectAction(table) 
		};
		GameFacade.instance.actionController.runActionWithNoneTarget(new Sequence(actions2));
		GameFacade.instance.cameraZoomOut(4f, 1.5f);
	}

	protected override string[] headNames {
		get {
			return new string[0];
		}
	}

	protected override Vector3 correctEnemyPosition(UnitProxy enemy) {
		Vector3 position = this.sourceUnit.position;
		// The grip is offset one sizeWidthByEnemy from the attacker, against the enemy's facing
		// sign. Big zombies also go 0.3 back in z and 0.15 up.
		position.x -= this.sizeWidthByEnemy(enemy) * MathUtil.sign(enemy.xDirection);
		position.z -= ((!enemy.isBigZombie) ? 0f : 0.3f);
		position.y += ((!enemy.isBigZombie) ? 0f : 0.15f);
		return position;
	}

	protected override float sizeWidthByEnemy(UnitProxy enemy) {
		// Zombies count as 1.3 widths, e.g. 0.4 gives 0.52.
		float widthK = (!enemy.isZombie) ? 1f : 1.3f;
		return enemy.sizeWidth * widthK;
	}
}
