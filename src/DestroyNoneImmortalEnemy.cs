/*
 * Registers with GameFacade at Start. On the first update where its unit is neither immortal nor
 * flying, it unregisters, asks the unit controller to kill the unit, and removes itself.
 */
using UnityEngine;

public class DestroyNoneImmortalEnemy : BaseBehaviour {
	
	private UnitProxy _unit;
	
	public override void Start () {
		registerBehaviour();
		
		base.Start();
		// Requires a UnitBehaviour on the same object. The unit is read after registering.
		_unit = gameObject.GetComponent<UnitBehaviour>().unit;
	}
	
	public override void dealloc () {
		_unit = null;
		base.dealloc ();
	}
	
	public override void updateBehaviour() {
		base.updateBehaviour();
		if (_unit.isImmortal || _unit.isFlying) {
			return;
		}
		unregisterBehaviour();
		GameFacade.instance.unitController.dieUnit(_unit);
		Destroy(this);
	}
}
