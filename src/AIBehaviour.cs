/*
 * Drives an enemy unit toward the player, or back into the ring when it is outside it.
 * updateBehaviour refreshes the shared _direction and _isNearToPlayer values every
 * _directionUpdateTime seconds. fixedUpdateBehaviour reads those values on each physics step to
 * walk, turn or attack. When the unit is out of the ring, climbToRing walks it to a fixed point
 * beside the ring and then starts timed action chains whose SendMessageAction steps call the
 * public on* methods below by name. Unity does not fix the order of Start calls between
 * components, so _unit may still be null after Start; updateBehaviour fetches it again while it is
 * null.
 */
using UnityEngine;

[RequireComponent(typeof(UnitBehaviour))]
public class AIBehaviour : BaseBehaviour {
	
	protected Vector3 _direction;
	/// <summary>
	/// Seconds between direction recomputations; subclasses reuse it together with _time.
	/// </summary>
	protected float _directionUpdateTime = 0.5f;
	
	protected float _time;
	protected UnitProxy _unit;
	
	[SerializeField]
	private bool _isNearToPlayer;
	
	/// <summary>
	/// A unit counts as near when its distance to the player's centre, minus the player's radius,
	/// is at or below this value.
	/// </summary>
	private float _minDistance = 0.3f;

	//-----------------
	public override void Start()
	{
		base.Start();
		
		// Starting _time at the full interval makes the first updateDirection call recompute the
		// direction at once instead of after half a second.
		_time = _directionUpdateTime;
		
		_direction = Vector3.zero;
		
		_unit = GetComponent<UnitBehaviour>().unit;
	}
	
	public override void dealloc ()
	{
		_unit = null;
		
		base.dealloc ();
	}
	
	public override void updateBehaviour ()
	{
		if(!GameConstants.ENABLE_ENEMIES || !this.enabled) {
			return;
		}

		_unit = _unit == null ? GetComponent<UnitBehaviour>().unit : _unit;
		
		base.updateBehaviour ();

        if(_unit == null || _unit.isDied) {
            return;
        }

        // This runs before the status check, so updateRespawn is called every frame whatever the
        // unit's status.
        _unit.selectedAttack.updateRespawn();

        // Direction and nearness are refreshed only while the unit is moving or idle; in any other
        // status they keep their last values.
        if(_unit.status != UnitStatus.kMove && _unit.status != UnitStatus.kIdle) {
            return;
        }

        updateDirection();
	}
	
	public override void fixedUpdateBehaviour ()
	{
		base.fixedUpdateBehaviour ();

        if(!GameConstants.ENABLE_ENEMIES || !this.enabled || _unit == null || _unit.isBusy) {
            return;
        }

        if(_unit.isOutOfRing) {
            climbToRing();
        } else {
            moveToPlayer();
        }
	}
	
	#region Protected properies
	
	/// <summary>
	/// Horizontal offset from this unit to the player, positive when the player lies at larger x;
	/// subclasses override it.
	/// </summary>
	protected virtual float offsetX { get { return playerPosition.x - this.transform.position.x; } }
	
	#endregion
	
	#region Private methods
	
	private void moveToPlayer() {
		
		if(_unit.isFlying) {
			return;
		}
		
		var isNotNearToPlayer = !_isNearToPlayer;
		// isDirDif compares the sign of the unit's own x with the sign of offsetX; with the unit
		// at x = 2 and the player at x = -1, offsetX is -3, so the signs differ.
		var isDirDif = MathUtil.sign(transform.position.x) != MathUtil.sign(offsetX);
		
		if(isNotNearToPlayer) {
			_unit.move(_direction.x, _direction.z);
			return;
		}
		
		// When near, the unit turns to _direction.x only if isDirDif holds, then tries the attack.
		if(!isNotNearToPlayer && isDirDif) {
			_unit.xDirection = _direction.x;
		}
		
		// A new attack index between 0 and attacks.Count - 1 is drawn only after attack returns
		// true.
		if(!_unit.selectedAttack.attack(GameFacade.instance.player)) {
			return;
		}
		
		_unit.selectedAttackIndex = MathUtil.random(0, _unit.attacks.Count - 1);
	}
	
	protected virtual void updateDirection() {
		
		_time += Time.deltaTime;
		
		// Between recomputations, nearness can only be cleared: if the unit is farther than
		// _minDistance from the player's edge, it is marked not near and isCollide is reset, which
		// sends moveToPlayer back to walking.
		if(_time < _directionUpdateTime) {
            if(PhysicUtils.distance(playerPosition, transform.position) - playerRadius <= _minDistance) { 
                return;
            }

            _isNearToPlayer = false;
            _unit.isCollide = false;
			return;
		}

        // Once the interval has passed, _direction becomes the unit vector toward the player and
        // nearness is recomputed; for example, at distance 1.0 with radius 0.8, 1.0 - 0.8 = 0.2 <=
        // 0.3, so the unit is near.
        _time = 0.0f;
		_direction = playerPosition - gameObject.transform.position;
		_direction.Normalize();

        _isNearToPlayer = PhysicUtils.distance(playerPosition, transform.position) - playerRadius <= _minDistance;
	}
	
	private Vector3 playerPosition { get { return GameFacade.instance.player.position; } }
    private float playerRadius { get { return GameFacade.instance.player.radius; } }
	
	private void climbToRing() {

        if(_unit.isBusy || GameFacade.instance.model.isUsedCage) {
            return;
        }
		
		// The target is a point beside the ring on the unit's side (x = ±1.6), a little deeper in
		// z for zombies. _direction is then the offset from the unit to that point.
		_direction = _unit.isZombie ? new Vector3(1.6f * MathUtil.sign(_unit.transform.position.x), 0, -5.7f) : new Vector3(1.6f * MathUtil.sign(_unit.transform.position.x), 0, -5.5f);
		_direction -= transform.position;
		
		// Arrival is tested before Normalize, so the 0.1 threshold is in world units on both x and
		// z.
		if(Mathf.Abs(_direction.x) <= 0.1f && Mathf.Abs(_direction.z) <= 0.1f) {
			startClimbToRing();
			return;
		}
		
		_direction.Normalize();
		
		_unit.move(_direction.x, _direction.z);	
        _unit.xDirection = _direction.x;
	}
	
	/// <summary>
	/// Builds the movement part of the climb in order: move to p1 on the ring edge, raised by
	/// yOffset; wait; call onFinishClimb; move to p2 (p1 at y 0.35, passed through
	/// correctUnitPosition); then call onFinishClimbToRing.
	/// </summary>
	private Action[] moveClimbActions() {
		
		var offsetX = _unit.isZombie ? 1.65f : 1.6f;
		var yOffset = _unit.isZombie ? 0.2f : 0.35f;
		
		var p1 = new Vector3(offsetX * MathUtil.sign(_unit.transform.position.x), yOffset, -6.2f);
		
		var p2 = p1;
		p2.y = 0.35f;
		p2 = GameFacade.instance.correctUnitPosition(p2);
		
		var time = _unit.isZombie ? 0.5f : 1.5f;
		
		return new Action[]{
					new MoveAction(0.2f, p1),
            					new TimeAction(time),
				new SendMessageAction(this, "onFinishClimb"),
					new MoveAction(0.2f, p2),
				new SendMessageAction(this, "onFinishClimbToRing")
		};
	}
	
	private void startClimbToRing() {
		
		// The unit stays immortal and kAnimated for the whole climb, until onFinishClimbToRing
		// restores both; kAnimated also makes updateBehaviour skip updateDirection.
		_unit.isImmortal = true;

        _unit.status = UnitStatus.kAnimated;
		
		var climbingAnimationAction = _unit.animationActionByMetadata(_unit.metadata.climbToRingAnimation);
		
		var times = _unit.isZombie ? new Vector2(0.3f, 0.5f) : new Vector2(0.5f, 1.0f);
		
		var climbAnimationActions = new Action[]{
				new TimeAction(times.x),
					new SendMessageAction(this, "onStartClimbing"),
				new TimeAction(times.y),
					new SendMessageAction(this, "onFinishClimbing")
		};
		
		// climbAnimationActions toggle the rope through onStartClimbing and onFinishClimbing, and
		// moveClimbActions move the unit and end the climb.
		_unit.runAnimationAction(climbingAnimationAction);
		_unit.runActions(climbAnimationActions);
		
		_unit.runActions(moveClimbActions());
	}
	
	/// <summary>
	/// Called by name from moveClimbActions. It snaps the unit to x = ±1.3 (±1.35 for zombies), y
	/// 0.35, z -6 and starts the move animation, which onFinishClimbToRing stops.
	/// </summary>
	public void onFinishClimb()	{
		
		var offsetX = _unit.isZombie ? 1.35f : 1.3f;
		
		_unit.transform.position = new Vector3(offsetX * MathUtil.sign(_unit.transform.position.x), 0.35f, -6);
		_unit.animationUnit.animation.Play(_unit.metadata.moveAnimation.name);
	}
	
	public void onFinishClimbToRing() {
		_unit.animationUnit.animation.Stop(_unit.metadata.moveAnimation.name);
		_unit.status = UnitStatus.kIdle;
		_unit.isImmortal = false;
		_unit.isOutOfRing = false;
	}
	
	public void onStartClimbing() {
		// The rope is chosen from the unit's side; x <= 0 picks the left rope, so a unit at
		// exactly 0 counts as left.
		var behaviour = _unit.position.x <= 0 ? GameFacade.instance.view.ropeLeft : GameFacade.instance.view.ropeRight;
        behaviour.isDescent = true;
	}
	
	public void onFinishClimbing() {
		var behaviour = _unit.position.x <= 0 ? GameFacade.instance.view.ropeLeft : GameFacade.instance.view.ropeRight;
        behaviour.isDescent = false;
	}
	
	#endregion
}
