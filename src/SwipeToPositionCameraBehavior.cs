/*
 * Moves the camera on this object toward targetPosition on each physics step.
 */
using UnityEngine;

public class SwipeToPositionCameraBehavior : BaseBehaviour {
	
	private Vector3 _targetPosition;
	private Camera _camera;
	
	public Vector3 targetPosition { get { return _targetPosition; } set { _targetPosition = value; } }
	
	//---------------
	public override void Start () {
		_camera = this.gameObject.camera;
		base.Start();
	}
	
	public override void dealloc ()
	{
		_camera = null;
		
		base.dealloc ();
	}
	
	public override void fixedUpdateBehaviour() {
		
		base.fixedUpdateBehaviour();
		
		// With a factor of 0.02, each step closes 2% of the remaining gap, so the camera slows as
		// it nears the target and stops short of passing it.
		_camera.transform.position = Vector3.Lerp(_camera.transform.position, _targetPosition, Time.smoothDeltaTime);
		
	}
}
