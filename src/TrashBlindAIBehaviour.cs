/*
 * Makes the unit wander: every _directionUpdateTime seconds it picks a new random normalized x/z
 * direction, and it reports that direction's x as offsetX. The nearness flag is not updated here.
 */
using UnityEngine;

public class TrashBlindAIBehaviour : AIBehaviour {
	
	protected override void updateDirection ()
	{
		_time += Time.deltaTime;
		
		if(_time < _directionUpdateTime) {
			return;
		}
		
		_time = 0.0f;
		
		_direction.x = MathUtil.random(-1, 1);
		_direction.z = MathUtil.random(-1, 1);
		_direction.Normalize();
	}
	
	protected override float offsetX {
		get {
			return _direction.x;
		}
	}
}
