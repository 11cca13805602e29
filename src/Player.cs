/*
 * Player unit, built with no transform and bound later through the transform setter. For character
 * 3 it shows or hides a LegTop child as facing changes. It keeps its collider when leaving the
 * ring and waits instead of fading at death. When death completes it faces left and deallocates
 * without destroying its game object.
 */
using UnityEngine;

public class Player : UnitProxy
{
	private Transform 	_playerLeg;
	
	public Player (UnitMetadata metadata) : base (null, metadata)
	{
		
	}
	public override void dealloc ()
	{
		_playerLeg 	= null;
		base.dealloc ();
	}
	public override Transform transform 
	{
		get 
		{
			return _unit;
		}
		set
		{
			base.transform = value;
			// Only character 3 gets a leg; for the others _playerLeg stays null and xDirection
			// skips the toggle.
			if 	(	GameFacade.globalValues.selectedCharacter != 3 
				|| 	null == _animationUnit) 
			{
				return;
			}
			_playerLeg 	= GameObjectUtils.recursiveChildByName(_animationUnit,"LegTop");
		}
	}
	public override bool isOutOfRing 
	{
		get 
		{
			return base.isOutOfRing;
		}
		set
		{
			// Unlike the base setter, this leaves the collider enabled.
			_isOutOfRing = value;
		}
	}
	public override void onDieAnimationComplete ()
	{
		xDirection = -1.0f;
		// Deallocation happens only if the facade actually removed the unit.
		if(!GameFacade.instance.removeUnit (this)) return;
		dealloc ();
	}
	public override float xDirection
	{
		get	
		{
			return base.xDirection;
		}
		set
		{
			if(_isLockDirection)
			{
				return;
			}
			base.xDirection = value;
			if(null == _playerLeg) return;
			// The leg is visible only when the sign of the facing value is 1.
			GameObjectUtils.setActive(_playerLeg,(MathUtil.sign(value) == 1));
		}
	}
	
	protected override Action fadeoutDeathAction
	{
		get
		 { 
			// Replaces the base FadeOut step in the death sequence with a TimeAction of the same
			// 1.0 duration.
			return new TimeAction(1.0f);
		}
	}
	
	protected override void runDieActions ()
	{
		base.runDieActions ();
		AnimationMetadata 	animation = _metadata.idleAnimation;
		if(animation.speed > 0.0f)
		{			
			_animationUnit.animation[animation.name].speed = animation.speed;
		}
		// The idle clip is played directly, right after base queues the death sequence.
		_animationUnit.animation.Play(animation.name);
	}
}
