/*
 * Shared base for zombie-type units. On destroy it hands the game object back to the facade's
 * zombie slot instead of destroying it. Its collision callbacks keep isCollide current for move,
 * and its death also stops actions on a trashCan child.
 */
using UnityEngine;

public class Enemy : UnitProxy
{
	public Enemy (Transform unit, UnitMetadata metadata) : base (unit, metadata)
	{}
	
	public override void destroy ()
	{
		// Once _unit has been cleared, further calls do nothing.
		if(null == _unit)
		{
			return;
		}
		GameFacade.instance.putEnemyToZombiesSLot(_unit.gameObject);
		_status = UnitStatus.kDie;
		stopAllActions();
		_unit = null;
	}
	
	public override void OnCollisionEnter (Collision collision)
	{
		isCollide = true;
		// Any contact marks the unit as colliding, but only a cage-layer contact stops its running
		// actions.
		if(collision.gameObject.layer != GameConstants.CAGE_LAYER) return;
		stopAllActions();
	}
	public override void OnCollisionStay (Collision collision)
	{
		isCollide = true;
	}
	public override void OnCollisionExit (Collision collision)
	{
		isCollide = false;
	}
	protected override void runDieActions ()
	{
		base.runDieActions ();
		GameFacade.instance.actionController.stopAllActionsFromTarget(GameObjectUtils.recursiveChildByName(_animationUnit.gameObject,"trashCan"));
	}
}
