/*
 * Flies a particle from where it starts to the target's head over one second along a shallow arc,
 * then kills the target and destroys itself. If the target dies first, it only destroys itself.
 * target must be set before Start runs, because Start reads the head position from it.
 */
using UnityEngine;

public class FireworkParticleBehaviour : BaseBehaviour {

	private UnitProxy _target;
	private Vector3   _startPosition;
	private Vector3   _headPosition;
	private float     _time;
	
	//------------
    public override void Start ()
	{
		registerBehaviour();
		
		_startPosition = transform.position;
		_headPosition = enemyHead();
		
		base.Start();
	}
	
	public override void dealloc ()
	{
		_target = null;
		
		base.dealloc ();
	}
	
	public void destroy() {
		
		unregisterBehaviour();
		
		Destroy(this.gameObject);
	}
	
	public UnitProxy target { set { _target = value; } }
	
	public override void fixedUpdateBehaviour() {
		
		if(_target.isDied) {
			destroy();
			return;
		}
		
		// _time is progress from 0 to 1, clamped so that the last step lands exactly at the end
		// point.
		_time += Time.fixedDeltaTime;
		
		_time = Mathf.Clamp01(_time);
		
		var deltaPos = (_headPosition - _startPosition) * _time;
		
		// x and z move linearly toward the head, but y is replaced by start.y + 0.3·sin(πt), so
		// the head's height is dropped; at t = 0.5 the particle is halfway across and 0.3 above
		// its start height.
		deltaPos.y = Mathf.Sin(_time * Mathf.PI) * 0.3f;
		
		deltaPos += _startPosition;
		
		// The roll angle is taken from the old position to the new one, before the position is
		// written.
		transform.eulerAngles = new Vector3(0, 0, VectorUtils.angle(transform.position, deltaPos));
		
		transform.position = deltaPos;
		
		base.fixedUpdateBehaviour();
		
		if(_time < 1.0f) {
			return;	
		}
		
		// The target is killed only when progress reaches 1.
		GameFacade.instance.dieUnit(_target);
		
		destroy();
	}
	
	#region Private methods
	
	private Vector3 enemyHead() {
		var head = GameObjectUtils.recursiveChildByName(_target.transform.gameObject, "HeadMain", false);
		head = null != head ? head : GameObjectUtils.recursiveChildByName(_target.transform.gameObject, "BoneHEad", false);
		
		return null != head ? head.transform.position : _target.transform.position;
	}
	#endregion
}
