using System;
using UnityEngine;
public class ThrowStairsAttack : ThrowObjectAttack
{
	/// <summary>
	/// The name of the stairs child in the attacker's hierarchy, also used as elementName.
	/// </summary>
	private const string stairsObjectName = "Object001";

	public ThrowStairsAttack(UnitProxy sourceUnit, AttackMetadata metadata) : base(sourceUnit, metadata)
	{
	}

	public override void createThrowObject(Vector3 targetPosition) {
		GameObject heldStairs = GameObjectUtils.recursiveChildByName(this.sourceUnit.transform.gameObject, stairsObjectName, false);
		heldStairs.SetActive(false);
		GameObject hand = GameObjectUtils.recursiveChildByName(this.sourceUnit.transform.gameObject, "Hand1", false);
		Vector3 position = hand.transform.position;
		// throwSign is the sign of the hand's x minus the target's x. The spawn point starts 0.1 toward
		// the target, 0.34 up, at the attacker's z.
		int throwSign = MathUtil.sign(position.x - targetPosition.x);
		position.x -= 0.1f * throwSign;
		position.y += 0.34f;
		position.z = this.sourceUnit.transform.position.z;
		Quaternion rotation = heldStairs.transform.rotation;
		// The start tilt is 25° when throwSign is 1 and 260° otherwise. The spin during flight is -0.5 *
		// throwSign.
		rotation.eulerAngles += ((throwSign != 1) ? new Vector3(0f, 0f, 260f) : new Vector3(0f, 0f, 25f));
		// Created in world space rather than parented to the held prop as in the base class.
		GameObject throwObject = GameFacade.instance.factory.createPrefab("elements/" + this.metadata.buttonName.ToLower(), position, rotation);
		object[] args = new object[] { throwObject };
		Action[] flightActions = new Action[] { new MoveSinAction(0.3f, targetPosition, 0.2f, 0.2f), new RotateByAction(0.3f, new Vector3(0f, 0f, -0.5f * throwSign)) };
		Action[] actions = new Action[] { new Spawn(flightActions), new SendMessageAction(this, "destroyThrowObject", args) };
		GameFacade.instance.actionController.runAction(new Sequence(actions), throwObject);
	}

	protected override string elementName {
		get {
			return stairsObjectName;
		}
	}
}
