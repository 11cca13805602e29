/*
 * Regular zombie whose speed is scaled by a model factor out of the ring. Inside the ring, its
 * move pushes only during set phases of the walk clip, so the steps look uneven.
 */
using System;
using UnityEngine;

public class Zombie : Enemy
{
	private float _speedK;
	public Zombie (Transform unit, UnitMetadata metadata) : base (unit, metadata)
	{
		_speedK = GameFacade.instance.model.zombieOutOfRingSpeedK;
	}
	
	public override void move (float x, float y)
	{
		// Out of the ring there is no collision check, no speedK and no phase gating.
		if(isOutOfRing)
		{
			status = ((x == 0 && y == 0) ? UnitStatus.kIdle : UnitStatus.kMove);
			_unit.rigidbody.AddForce (x * speed.x * Time.deltaTime, 0.0f, y * speed.y * Time.deltaTime, ForceMode.VelocityChange);
			return;
		}
		// A collision blocks only sideways motion; y still applies.
		x = (isCollide) ? 0.0f : x;
		AnimationState 	state 	= _animationUnit.animation[_metadata.moveAnimation.name];
		double 			time 	= 0.0f;
		float			k		= 1.0f;
		if(null != state)
		{
			time 	= state.normalizedTime;
			// Keeps the fractional part of the cycle. Example: normalizedTime 2.7 gives 0.7, which
			// is in the slow window, so k is 0.3.
			time -=  System.Math.Floor(time);
			if(time == 0.0f || (time > 0.2f && time < 0.3f) || (time > 0.6f && time < 0.8f))
			{
				bool slowdown 		= (time > 0.6f && time < 0.8f);
				k					= slowdown ? 0.3f : 1.0f;
			}
			else
			{
				// Outside the windows the call changes nothing, not even status or facing.
				return;	
			}
		}
		status = ((x == 0 && y == 0) ? UnitStatus.kIdle : UnitStatus.kMove);
		// When the move clip has no state, k stays 1 and the push applies every call.
		_unit.rigidbody.AddForce (x * speed.x * Time.deltaTime * k, 0.0f, y * speed.y * Time.deltaTime * k, ForceMode.VelocityChange);
		if (x == 0)
		{
			return;
		}
		xDirection	= x;
	}
	
	public override Vector2 speed
	{
		get
		{
			float k = isOutOfRing ? _speedK : 1.0f;
			return base.speed * k;	
		}
	}
	
	public override float sizeWidth 
	{ 
		get{ return 0.3f; } 
	}
}
