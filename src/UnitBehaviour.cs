/*
 * Ties a game object to its UnitProxy. Start creates the unit through GameFacade, collisions are
 * forwarded to it, and each physics step keeps it inside the corrected area. Touching a unit other
 * than the player turns into an attack command queued for the player.
 */
using UnityEngine;

public class UnitBehaviour : DrawColliderScript, ITouch {
	
	private UnitProxy _unit;
	
	//---------------------
	public override void Start ()
	{
		_unit = GameFacade.instance.createUnitByGameObject(gameObject);
		
		base.Start();
	}
	
	public override void dealloc ()
	{
		_unit = null;
		
		base.dealloc ();
	}
	
	#region ITouch implementation
	
	public void onTouch (Vector3 location) {
		
		// Touching the player's own unit does nothing.
		if(GameFacade.instance.player == _unit) {
			return;
		}

        // The tutorial controller can refuse the tap, in which case no command is made.
        if(!GameFacade.instance.tutorialController.onTapOnZombie()) {
            return;
        }

        var rope = GameFacade.instance.player.selectedRopeAttack;

        var isRopeTouch = null != rope;

        // Rope attacks are blocked while the cage is in use; plain attacks are not.
        if(isRopeTouch && GameFacade.instance.model.isUsedCage) {
            return;
        }

        // A selected rope attack takes precedence over the player's ordinary selected attack.
        var attack = rope == null ? GameFacade.instance.player.selectedAttack : rope;

        if(attack == null) {
            return;
        }

        AttackCommand attackCommand = null;

        // Rope index 0 makes a clothesline and index 1 a turnbuckle attack; a rope with any other
        // index falls through to the later choices.
        if(isRopeTouch && GameFacade.instance.player.selectedRopeAttackIndex == 0) {
            attackCommand = new RopeClotheslineAttackCommand(attack, _unit);
        }

        if(isRopeTouch && GameFacade.instance.player.selectedRopeAttackIndex == 1) {
            attackCommand = new RopeTurnbackleAttackCommand(attack, _unit);
        }

        // Each later line fills attackCommand only while it is still null, so the first match
        // wins: combo, then Huricanrana, then Suplex, then a plain AttackCommand.
        attackCommand = attackCommand == null && GameFacade.instance.isSelectedComboAttack ? new ComboAttackCommand(attack, _unit) : attackCommand;
        attackCommand = attackCommand == null && (attack as HuricanranaAttack) != null ? new OppositeSideAttackCommand(attack, _unit, false) : attackCommand;
        attackCommand = attackCommand == null && (attack as SuplexAttack) != null ? new OppositeSideAttackCommand(attack, _unit, true) : attackCommand;
        attackCommand = attackCommand == null ? new AttackCommand(attack, _unit) : attackCommand;

        // In combo mode, the attack must be accepted by the selected-attacks panel before anything
        // is queued.
        if(GameFacade.instance.isSelectedComboAttack && !GameFacade.instance.view.selectedAttacksPanel.addAttack(attack, _unit)) {
            return;
        }

        GameFacade.instance.player.addCommand(attackCommand);
	}
	
	#endregion
	
	#region Public properties
	
	public UnitProxy unit { get { return _unit; } }
	
	#endregion
	
	#region Lifecycle
	
	/// <summary>
	/// The base update is deliberately not run for this component.
	/// </summary>
	public override void updateBehaviour ()
	{
        
	}
	
	public override void fixedUpdateBehaviour() {
		
		// While the unit is out of the ring or flying, its position and velocity are left alone.
		if(_unit.isOutOfRing || _unit.isFlying) {
			return;
		}
		
		var velocity = rigidbody.velocity;
		velocity.x = Mathf.Clamp(velocity.x, -1.0f, 1.0f);
		velocity.z = Mathf.Clamp(velocity.z, -1.0f, 1.0f);
		
		var pos = GameFacade.instance.correctUnitPosition(_unit.position);
		
		// Any axis that correctUnitPosition changed has its velocity zeroed, so the unit stops
		// pushing against that bound; at the right edge, only velocity.x becomes 0.
		velocity.x = pos.x != _unit.position.x ? 0.0f : velocity.x;
		velocity.z = pos.z != _unit.position.z ? 0.0f : velocity.z;
		
		rigidbody.velocity = velocity;
		
		_unit.position = pos;
	}
	
	public virtual void OnCollisionEnter(Collision collision) {
		_unit.OnCollisionEnter(collision);
	}
	
	public virtual void OnCollisionStay(Collision collision) {
		_unit.OnCollisionStay(collision);
	}
	
	public virtual void OnCollisionExit(Collision collision) {
        _unit.OnCollisionExit(collision);
	}
	
	#endregion
}
