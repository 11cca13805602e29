/*
 * Ranged throw: attackUnit shows the prop in the attacker's hand and starts two enemy-side
 * sequences together. After animationDuration * attackTime, the launch sequence calls
 * createThrowObject by name. That call hides the held prop and spawns a flying copy that arcs and
 * spins for 0.3 s to the target, then is destroyed with its hit sound. The hit sequence waits 0.3
 * s longer to match that flight, then damages, knocks down and stands up the enemy. The held prop
 * is found by elementName, which defaults to the sound name.
 */
using System;
using UnityEngine;
public class ThrowObjectAttack : BaseAttack
{

	public ThrowObjectAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	public virtual void createThrowObject(Vector3 targetPosition) {
		GameObject heldObject = GameObjectUtils.recursiveChildByName(this.sourceUnit.transform.gameObject, this.elementName, false);
		heldObject.SetActive(false);
		GameObject throwObject = GameFacade.instance.factory.createPrefab("elements/" + this.metadata.buttonName.ToLower(), heldObject.transform);
		object[] args = new object[] { throwObject };
		// The z spin's sign follows the attacker's x scale, so it turns with the throw direction.
		Action[] flightActions = new Action[] { new MoveSinAction(0.3f, targetPosition, 0.2f, 0.2f), new RotateByAction(0.3f, new Vector3(0f, 0f, MathUtil.sign(this.sourceUnit.transform.localScale.x))) };
		Action[] actions = new Action[] { new Spawn(flightActions), new SendMessageAction(this, "destroyThrowObject", args) };
		GameFacade.instance.actionController.runAction(new Sequence(actions), throwObject);
	}

	public void destroyThrowObject(GameObject throwObject) {
		GameFacade.soundController.playGameSound(this.metadata.soundName, 1f);
		UnityEngine.Object.Destroy(throwObject);
	}

	protected virtual string elementName {
		get {
			return this.metadata.soundName;
		}
	}

	protected override void attackUnit(UnitProxy enemy) {
		GameObject heldObject = GameObjectUtils.recursiveChildByName(this.sourceUnit.transform.gameObject, this.elementName, true);
		heldObject.SetActive(true);
		this.sourceUnit.runAttackAnimation(this.animation);
		this.setAttackUnit(enemy, true);
		float standUpDuration = enemy.animationUnit.animation[enemy.metadata.standUpAnimation.name].length;
		Action[] actions = new Action[] { new TimeAction(this.animationDuration * this.metadata.attackTime + 0.3f), this.setDamageAction(enemy), this.bloodWithHitAttackAnimation(enemy), new ChangeStatusAction(0f, enemy, UnitStatus.kFall, 0.5f), new ChangeStatusAction(standUpDuration, enemy, UnitStatus.kStandUp, 0f), new ChangeStatusAction(0f, enemy, UnitStatus.kIdle, 0f) };
		enemy.runAnimationAction(new Sequence(actions));
		// The target is captured at attack time, so the object flies to where the head was then,
		// not at launch.
		object[] args = new object[] { this.enemyHeadPosition(enemy) };
		Action[] launchActions = new Action[] { new TimeAction(this.animationDuration * this.metadata.attackTime), new SendMessageAction(this, "createThrowObject", args) };
		enemy.runAction(new Sequence(launchActions));
	}

	protected Transform enemyHeadByEnemy(UnitProxy enemy) {
		GameObject head = GameObjectUtils.recursiveChildByName(enemy.transform.gameObject, "HeadTop", true);
		// Falls back to "BoneHEad" when no "HeadTop" is found, and returns null if neither exists.
		head = ((head != null) ? head : GameObjectUtils.recursiveChildByName(enemy.transform.gameObject, "BoneHEad", true));
		return (head != null) ? head.transform : null;
	}

	protected Vector3 enemyHeadPosition(UnitProxy enemy) {
		GameObject head = GameObjectUtils.recursiveChildByName(enemy.transform.gameObject, "HeadMain", true);
		head = ((head != null) ? head : GameObjectUtils.recursiveChildByName(enemy.transform.gameObject, "BoneHEad", true));
		// Tries "HeadMain", then "BoneHEad", then falls back to the unit's position, so there is
		// always a target.
		return (head != null) ? head.transform.position : enemy.position;
	}
}
