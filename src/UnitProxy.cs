/*
 * Wraps a scene unit's Transform and its metadata, and drives status, animation, movement and
 * death. The transform setter finds the animation child and moves the status to idle. The status
 * setter filters changes through canChangeStatus, then calls changeAnimation, which plays the clip
 * for the new state. On kDie it instead starts the death sequence that ends in
 * onDieAnimationComplete. Actions run through GameFacade against either the root object or the
 * animation child. The out-of-ring, flying and immortal setters all write the same
 * collider.enabled, so whichever is set last decides it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UnitProxy : IDealloc,IUnit
{
	protected UnitStatus 					_status;
	/// <summary>
	/// Root transform carrying the rigidbody and collider; it is null after destroy or dealloc.
	/// </summary>
	protected Transform 					_unit;
	/// <summary>
	/// First child of the root's first child; it holds the Animation component and is the target of
	/// animation actions.
	/// </summary>
	protected Transform 					_animationUnit;
	protected UnitMetadata					_metadata;
	private List<BaseAttack>				_attacks;
	private List<BaseAttack>				_ropeAttacks;
	private bool							_isCollide;
	protected bool							_isOutOfRing;
	private bool							_isFlying;
	private bool							_isImmortal;
	protected bool							_isLockDirection;

	public UnitProxy (Transform unit, UnitMetadata metadata)
	{
		this.metadata 	= metadata;
		_attacks		= new List<BaseAttack>();
		_ropeAttacks	= new List<BaseAttack>();
		_unit			= unit;
		_animationUnit 	= null;
		// Starts dead so the transform setter below can bring a real unit to idle; a null unit
		// stays dead.
		_status 		= UnitStatus.kDie;
		transform		= unit;
	}
	/// <summary>
	/// Releases the metadata and attack lists; the proxy must not be used after this.
	/// </summary>
	public virtual void dealloc ()
	{
		_metadata.dealloc ();
		_metadata                       = null;
		_status                         = UnitStatus.kDie;
		_attacks.Clear ();
		_attacks                        = null;
		_ropeAttacks.Clear ();
		_ropeAttacks                    = null;
		_unit                           = null;
		_animationUnit                  = null;
	}
	public virtual void destroy ()
	{
		_status = UnitStatus.kDie;
		// Actions are stopped before the object goes, because stopAllActions needs both targets to
		// still exist.
		stopAllActions ();
		UnityEngine.Object.DestroyImmediate (_unit.gameObject);
		_unit = null;
	}
	
	public bool isBigZombie 
	{ 
		get{ return _unit.tag.Equals (GameConstants.kBigZombieTag); } 
	}
	public bool isZombie 
	{ 
		get{ return _unit.tag.Equals (GameConstants.kZombieTag); } 
	}
	public virtual float sizeWidth 
	{ 
		get{ return 0.0f; } 
	}
	public bool isLockDirection
	{
		get{ return _isLockDirection; }
		set{ _isLockDirection = value; }
	}
	
	public bool isPlayer 
	{ 
		get{ return _unit.tag.Equals (GameConstants.kPlayerTag); } 
	}
	public virtual bool isOutOfRing
	{
		get 
		{
			return _isOutOfRing;
		}
		set
		{
			_isOutOfRing 				= value;
			// Out of the ring the collider is switched off, so the unit stops colliding.
			_unit.collider.enabled		= !_isOutOfRing;
		}
	}
	public bool isBusy
	{
		get
		{
			 // Busy means any status other than idle, move or running, or any status while flying.
			 return	(UnitStatus.kIdle != _status && UnitStatus.kMove != _status && UnitStatus.kRuning != _status)
			 		|| _isFlying;
		}
	}
	public string tag
	{
		get{ return _unit.tag; }
	}
	public GameObject animationUnit
	{
		get{ return _animationUnit.gameObject; }
	}
	public float radius
	{
		// Returns 0 when there is no unit; otherwise it expects the collider to be a
		// CapsuleCollider.
		get{ return null == _unit ? 0 : (_unit.collider as CapsuleCollider).radius; }
	}
	public virtual bool isFlying
	{
		get { return _isFlying; }
		set 
		{ 
			// Setting the same value returns early, so physics settings are not rewritten.
			if(_isFlying == value) return;
			_isFlying 					= value; 
			// While flying, the rigidbody is kinematic and the collider is off.
			_unit.rigidbody.isKinematic = _isFlying;
			_unit.collider.enabled		= !_isFlying;
		}
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{	
	}
	public virtual void OnCollisionStay (Collision collision)
	{
	}
	public virtual void OnCollisionExit (Collision collision)
	{
	}

	public bool isImmortal
	{
		// Global constants can make every player or every non-player immortal, whatever the flag
		// says.
		get{ return _isImmortal ||(isPlayer && GameConstants.IMMORTAL_PLAYER) || (!isPlayer && GameConstants.IMMORTAL_ZOMBIES);}
		set
		{
			_isImmortal 			= value;
			// The collider is off while immortal, which is how runDieActions keeps a dying unit
			// from colliding.
			_unit.collider.enabled	= !_isImmortal;
		}
	}
	public UnitMetadata metadata 
	{ 
		get{ return _metadata; }
		set{ _metadata = value; }
	}
	public CapsuleCollider collider 
	{ 
		get{ return _unit.collider as CapsuleCollider; }
	}

	public virtual Transform transform 
	{ 
		get{ return _unit; }
		set
		{
			_unit				= value;
			_animationUnit		= null;
			if(null == _unit) 
			{
				// Clearing the transform marks the unit dead, so position, behaviours and status
				// changes are all ignored.
				_status 		= UnitStatus.kDie;
				return;
			}
			Transform 			container 	= GameObjectUtils.firstChildInObject(_unit);
			// Expects the hierarchy root, container, animation child, each reached as the first
			// child of the one before.
			_animationUnit 					= GameObjectUtils.firstChildInObject(container);
			int 				signValue 	= (tag == GameConstants.kPlayerTag) ? -1 : 1;
			// The container is rotated by the camera's Euler angles, negated for the player.
			// Rotate adds to the current rotation, so assigning the same transform again adds the
			// rotation again.
			Vector3 euler = VectorUtils.scaleVector(GameFacade.instance.camera.transform.rotation.eulerAngles, signValue);
			
			container.Rotate(euler);
			// The status setter refuses every change while the status is kDie, so moving to kNone
			// first lets kIdle through and plays the idle clip.
			_status 		= UnitStatus.kNone;
			status			= UnitStatus.kIdle;
			_isImmortal 	= false;
		}
	}

	public int selectedAttackIndex
	{
		get{ return _metadata.selectedAttack; }
		set{ _metadata.selectedAttack 	= value; }
	}
	public BaseAttack selectedAttack
	{
		get
		{
			// Any negative index means no attack; other values must be valid indices into
			// _attacks.
			return ((selectedAttackIndex < 0) ? null : _attacks[ selectedAttackIndex ]);
		}
	}

	public int selectedRopeAttackIndex
	{
		get{ return _metadata.selectedRopeAttack; }
		set{ _metadata.selectedRopeAttack = value; }
	}
	public BaseAttack selectedRopeAttack
	{
		get
		{
			// Only -1 means no rope attack; other values must be valid indices into _ropeAttacks.
			return ((selectedRopeAttackIndex == -1) ? null : _ropeAttacks[ selectedRopeAttackIndex ]);
		}
	}
	
	public int lives
	{
		get { return _metadata.lives; }
		set 
		{
			_metadata.lives 	= value;
		}
	}	
	public bool isDied 
	{
		get	{ return _status == UnitStatus.kDie; }
	}	
	
	public virtual float xDirection
	{
		// Facing is stored as the negated x scale: a scale of -1 reads as facing 1.
		get	{ return -_unit.localScale.x; }
		set
		{
			if(_isLockDirection)
			{
				return;
			}
            // Example: a value of 0.7 with sign 1 stores an x scale of -1, which the getter
            // reports as 1; the scale is written only when it changes.
            value                                           = MathUtil.sign (value) * -1;
            if(value == _unit.localScale.x) return;
            GameObjectUtils.setXScale(_unit,value);
		}
		
	}
	public virtual Vector2 speed 
	{ 
		get { return _metadata.vSpeed; } 
	}
	public int speedK
	{
		get { return _metadata.speedK; }
		set { _metadata.speedK = value;	}
	}

	public void stopMove ()
	{
		// Velocity is zeroed only while moving and not kinematic; in any other state the call does
		// nothing.
		if(_status != UnitStatus.kMove) 
		{
			return;
		}
		if (!_unit.rigidbody.isKinematic)
		{
			_unit.rigidbody.velocity = Vector3.zero;
		}
	}

	public virtual void move (float x, float y)
	{
		// Inside the ring a colliding unit does not move; out of the ring collisions are ignored.
		if(!_isOutOfRing && isCollide) 
		{
			return;
		}
		// VelocityChange adds straight to velocity. Example: x 1, speed.x 4, speedK 1 and
		// deltaTime 0.02 add 0.08.
		_unit.rigidbody.AddForce (x * speed.x * speedK * Time.deltaTime, 0, y * speed.y * speedK * Time.deltaTime, ForceMode.VelocityChange);
		// Only idle and move switch into each other here, so an attack or animation in progress
		// keeps its status.
		if (_status == UnitStatus.kIdle || _status == UnitStatus.kMove)
		{
			status = ((x == 0 && y == 0) ? UnitStatus.kIdle : UnitStatus.kMove);
		}
		// An x of 0 keeps the current facing.
		if (x == 0)
		{
			return;
		}
		xDirection	= x;
	}
	public UnitStatus status
	{
		get 
		{
			return _status; 
		}
		set 
		{ 
			// The same status, or a change canChangeStatus refuses, leaves the animation
			// untouched.
			if(_status == value) return;
			if(!canChangeStatus (value)) return; 
			_status = value; 
			changeAnimation ();
		}
	}
	public bool isCollide
	{
		get{ return _isCollide; }
		set{ _isCollide = value; }
	}
	
	/// <summary>
	/// Calls each BaseBehaviour component's per-frame hook; does nothing once the unit is dead.
	/// </summary>
	public void updateBehaviours()
	{
		if(isDied) 
		{
			return;
		}
		BaseBehaviour[] list = _unit.gameObject.GetComponents<BaseBehaviour>();
		foreach(BaseBehaviour behaviour in list)
		{
			behaviour.updateBehaviour();
		}
	}
	
	public void fixedUpdateBehaviours()
	{
		if(isDied) 
		{
			return;
		}
		BaseBehaviour[] list = _unit.gameObject.GetComponents<BaseBehaviour>();
		foreach(BaseBehaviour behaviour in list)
		{
			behaviour.fixedUpdateBehaviour();
		}
	}
	
	public void runAction (Action action)
	{
		GameFacade.instance.runAction(action,_unit.gameObject);
	}
	public void runActions (Action[] actions)
	{
		GameFacade.instance.runAction( new Sequence(actions),_unit.gameObject);
	}
	public void runAnimationAction (Action action)
	{
		GameFacade.instance.runAction(action,_animationUnit.gameObject);
	}
	public void runAnimationActions (Action[] actions)
	{
		GameFacade.instance.runAction( new Sequence(actions),_animationUnit.gameObject);
	}
	/// <summary>
	/// Needs both _unit and _animationUnit to be set.
	/// </summary>
	public void stopAllActions ()
	{
		GameFacade.instance.stopAllActionsFromTarget (_unit.gameObject);
		GameFacade.instance.stopAllActionsFromTarget (_animationUnit.gameObject);
	}
	
	
	public List<BaseAttack> attacks
	{
		get{ return _attacks; }
	}
	public List<BaseAttack> ropeAttacks
	{
		get{ return _ropeAttacks; }
	}
	
	public Vector3 position
	{
		// A dead unit reports the zero vector and ignores writes.
		get{ return isDied ? Vector3.zero : _unit.position; }
		set
		{
			if(isDied) 
			{
				return;
			}
			_unit.position = value;
		}
	}
	
	public Action animationActionByMetadata (AnimationMetadata metadata)
	{
		// Null metadata gives a zero-length wait, so the surrounding sequence still advances.
		if(metadata == null) return new TimeAction (0.0f);
		// A maxSeconds of 0 becomes 1.0, and the new value is written back into the shared
		// metadata object.
		metadata.maxSeconds = metadata.maxSeconds == 0.0f ? 1.0f : metadata.maxSeconds;
		return 	metadata.isCrossFade ? 
				new CrossFadeAnimation (metadata.name, metadata.maxSeconds, metadata.speed) :
				new AnimationAction (metadata.name, metadata.maxSeconds, metadata.speed);
	}
	
	public void runSingleAnimation (AnimationMetadata animation)
	{
		// The status is kAnimated for the length of the clip, which makes isBusy true, and goes
		// back to kIdle after it.
		Action[] actionsRun = new Action[]
		{
			new ChangeStatusAction(0,this,UnitStatus.kAnimated),
			animationActionByMetadata(animation),
			new ChangeStatusAction(0,this,UnitStatus.kIdle),		
		};
		runAnimationAction (new Sequence (actionsRun));
	}
	public void runAttackAnimation (AnimationMetadata animation)
	{
		Action[] actionsRun = new Action[]
		{
			new ChangeStatusAction(0,this,UnitStatus.kAttack),
			animationActionByMetadata(animation),
			new ChangeStatusAction(0,this,UnitStatus.kIdle),		
		};
		runAnimationAction (new Sequence (actionsRun));
	}
	private bool canChangeStatus (UnitStatus newStatus)
	{
		// Death is final, and players never enter kFall.
		if(isDied) return false;
		if(isPlayer && newStatus == UnitStatus.kFall) return false;
		return true;
	}
	protected virtual void runDieActions ()
	{
		// Making the unit immortal also turns off its collider for the rest of the death.
		isImmortal						 	= true;
		AnimationMetadata animation 		= isFlying ? _metadata.deathFlyAnimation : _metadata.deathAnimation;
		// A flying death uses the fly clip and reverses the facing.
		xDirection							= isFlying ? -xDirection : xDirection;
		Action[] actionsRun = new Action[]
		{
			animationActionByMetadata(animation),
			fadeoutDeathAction,
			new SendMessageAction (this,"onDieAnimationComplete")
		}; 
		runAnimationAction (new Sequence (actionsRun));
	}
	protected virtual Action fadeoutDeathAction
	{
		get{ return new FadeOut(1.0f) ;}
	}
	
	public virtual void onDieAnimationComplete ()
	{
		// destroy runs first; deallocation follows only if the facade removed the unit.
		destroy ();
		if(!GameFacade.instance.removeUnit (this)) return;
		dealloc ();
	}
	
	public void addCommand (BaseCommand command)
	{
		CommandHandlerBehaviour handler 	= _unit.GetComponent<CommandHandlerBehaviour>();
		// A unit without a CommandHandlerBehaviour drops the command and does not bind it.
		if(null == handler) return;
		command.unit 						= this;
		handler.addCommand (command);
	}
	private void changeAnimation ()
	{
		AnimationMetadata 	animation 		= null;
		switch(_status)
		{
			case UnitStatus.kIdle:		animation = _metadata.idleAnimation;	break;
			case UnitStatus.kMove:		animation = _metadata.moveAnimation;	break;
			case UnitStatus.kRuning:	animation = _metadata.runAnimation;		break;
			case UnitStatus.kFall:		animation = _metadata.fallDownAnimation;break;
			case UnitStatus.kStandUp:		animation = _metadata.standUpAnimation;	break;
			// kDie starts the death sequence and leaves animation null, so the code below returns.
			case UnitStatus.kDie:		runDieActions ();	break;
		}
		
		if(null == animation) return;
		// A positive speed overrides the clip's speed; zero or less keeps the clip's own speed.
		if(animation.speed > 0.0f)
		{
			_animationUnit.animation[animation.name].speed = animation.speed;	
		}
		if(!animation.isCrossFade)
		{
			_animationUnit.animation.Play(animation.name);
			return;
		}		
		_animationUnit.animation.CrossFade(animation.name);
	}
	
}
