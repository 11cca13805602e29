/*
 * Enemy variant whose speed is multiplied by a model-supplied factor while out of the ring. It
 * reports a fixed width of 0.5, and its death also hides four named head and mouth children.
 */
using UnityEngine;

public class BigZombie : Enemy
{
	private float 	_speedK;
	public BigZombie (Transform unit, UnitMetadata metadata) : base (unit, metadata)
	{
		// The factor is read once here, so later changes to the model do not reach this instance.
		_speedK = GameFacade.instance.model.bigZombieOutOfRingSpeedK;
	}
	
	public override Vector2 speed
	{
		get
		{
			float k = isOutOfRing ? _speedK : 1.0f;
			// Example: vSpeed (2,1) with a factor of 0.5 out of the ring gives (1,0.5); inside the
			// ring it stays (2,1).
			return base.speed * k;	
		}
	}
	public override float sizeWidth 
	{ 
		get{ return 0.5f; } 
	}
	
	protected override void runDieActions ()
	{
		base.runDieActions ();
		GameObjectUtils.recursiveChildByName(_unit.gameObject,"HeadGap",false).SetActive(false);
		GameObjectUtils.recursiveChildByName(_unit.gameObject,"HeadMain",false).SetActive(false);
		GameObjectUtils.recursiveChildByName(_unit.gameObject,"MouthBack",false).SetActive(false);
		GameObjectUtils.recursiveChildByName(_unit.gameObject,"Tongue",false).SetActive(false);					
	}
}
