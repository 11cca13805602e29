/*
 * Trash-can attack: attackUnit shows the held can and attaches a hidden can under the enemy's head
 * if none is there. After animationDuration * attackTime it applies damage and calls
 * createTrashObject by name. That call hides the held can, swaps the enemy's AI for
 * TrashBlindAIBehaviour and sets it moving. If the head can exists, it shows it, then after 9.5 s
 * fades it for 0.5 s and calls destroyTrashObject. That restores AIBehaviour unless the enemy has
 * died.
 */
using System;
using UnityEngine;
public class TrashAttack : ThrowObjectAttack
{
	public const string TrashCanName = "trashCan";

	public TrashAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	public override void dealloc() {
		base.dealloc();
	}

	public void createTrashObject(UnitProxy enemy) {
		GameObject trashCan = GameObjectUtils.recursiveChildByName(enemy.animationUnit, TrashCanName, true);
		GameObject heldCan = GameObjectUtils.recursiveChildByName(this.sourceUnit.transform.gameObject, this.elementName, true);
		heldCan.SetActive(false);
		// All three behaviours are destroyed before one TrashBlindAIBehaviour is added, so repeat
		// hits do not stack blind behaviours.
		UnityEngine.Object.Destroy(enemy.transform.gameObject.GetComponent<AIBehaviour>());
		UnityEngine.Object.Destroy(enemy.transform.gameObject.GetComponent<BlindAIBehaviour>());
		UnityEngine.Object.Destroy(enemy.transform.gameObject.GetComponent<TrashBlindAIBehaviour>());
		enemy.transform.gameObject.AddComponent<TrashBlindAIBehaviour>();
		enemy.status = UnitStatus.kMove;
		// The AI swap and kMove status happen even when no head can is found. Only the show and
		// timed removal are skipped.
		if (trashCan == null) {
			return;
		}
		GameObjectUtils.setActiveRecursevly(trashCan, true);
		object[] args = new object[] { enemy, trashCan };
		Action[] actions = new Action[] { new TimeAction(9.5f), new FadeOut(0.5f), new SendMessageAction(this, "destroyTrashObject", args) };
		// Earlier actions on the can are stopped first, so a repeat hit restarts the 9.5 s timer
		// instead of running two.
		GameFacade.instance.stopAllActionsFromTarget(trashCan);
		GameFacade.instance.actionController.runAction(new Sequence(actions), trashCan);
	}

	public void destroyTrashObject(UnitProxy enemy, GameObject trashCan) {
		// A dead enemy keeps its blind behaviour and can; nothing is restored.
		if (enemy.isDied) {
			return;
		}
		UnityEngine.Object.Destroy(enemy.transform.gameObject.GetComponent<TrashBlindAIBehaviour>());
		if (trashCan != null) {
			UnityEngine.Object.Destroy(trashCan);
		}
		enemy.transform.gameObject.AddComponent<AIBehaviour>();
	}

	protected override void attackUnit(UnitProxy enemy) {
		GameObject heldCan = GameObjectUtils.recursiveChildByName(this.sourceUnit.transform.gameObject, this.elementName, true);
		GameObjectUtils.setActive(heldCan, true);
		this.sourceUnit.runAttackAnimation(this.animation);
		this.setAttackUnit(enemy, true);
		Transform head = this.enemyHeadByEnemy(enemy);
		GameObject trashCan = null;
		// A can is created only once per head; later hits reuse the existing hidden one.
		if (GameObjectUtils.childByName(head.gameObject, this.elementName) == null) {
			trashCan = GameFacade.instance.factory.createPrefab("elements/" + this.elementName, Vector3.zero, Quaternion.identity);
			trashCan.name = this.elementName;
			trashCan.transform.position = head.position;
			trashCan.transform.parent = head;
			trashCan.transform.localPosition = (!enemy.isZombie) ? new Vector3(0f, 0.07f, 3f) : new Vector3(0.1f, 0.07f * trashCan.transform.localScale.y, 0.4f);
			trashCan.transform.localRotation = Quaternion.identity;
			GameObjectUtils.setActiveRecursevly(trashCan.transform, false);
		}
		object[] args = new object[] { enemy };
		Action[] actions = new Action[] { new TimeAction(this.animationDuration * this.metadata.attackTime), this.setDamageAction(enemy), new SendMessageAction(this, "createTrashObject", args), this.playAttackSound };
		enemy.runAnimationAction(new Sequence(actions));
	}

	protected override string elementName {
		get {
			return TrashCanName;
		}
	}
}
