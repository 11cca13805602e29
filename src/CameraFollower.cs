/*
 * Moves the camera in each physics step toward the followed unit. While forceFollowY is zero and
 * the camera is not yet at z = -8.6, it eases toward a fixed height and depth at the unit's x.
 * After that it steps by the offset-corrected gap: x is scaled by _forceFollowX, z by
 * _forceFollowY, and height stays unchanged. A nonzero offset x replaces the x step with a pull
 * toward x = 0.
 */
using UnityEngine;

public class CameraFollower : BaseBehaviour {
	
	private UnitProxy _unit;
	
	[SerializeField] private Vector3 _offset = new Vector3(0, -1.1f, -2);
	[SerializeField] private float _forceFollowX = 0.06f;
	[SerializeField] private float _forceFollowY = 0f;
	
	public override void dealloc() {
		base.dealloc ();
	}
	
	public UnitProxy unit {
		get {
			return _unit;
		} set {
			_unit = value;
		}
	}
	
	void FixedUpdate() {
		if (_unit == null || null == _unit.transform) {
			return;
		}
		// This is the displacement that would put the camera exactly at the unit's position plus
		// _offset.
		var target = _unit.transform.position - this.transform.position + _offset;
		// While y-follow is off, the camera first moves toward the unit's x, z = -8.6 and height
		// 1.5, and snaps there once within about 0.32 units.
		if (0 == _forceFollowY) {
			// This is an exact float comparison. The snap below sets z to exactly -8.6, which is
			// what lets the follow code run on later steps.
			if (this.transform.position.z != -8.6f) {
				 target = new Vector3(this.transform.position.x + target.x, 1.5f, -8.6f);
				 this.transform.position = Vector3.Lerp(this.transform.position, target, Time.smoothDeltaTime);
				 if ((this.transform.position - target).sqrMagnitude < 0.1f) {
				 	this.transform.position = target;
				 }
				 return;
			}
		}
		
		target.z = _unit.transform.position.z - this.transform.position.z + _offset.z;
		
		target.x *= _forceFollowX;
		target.y = 0;
		// Example: _forceFollowX 0.06 and a 2-unit x gap moves the camera 0.12 in this step. With
		// forceFollowY at zero, z never moves.
		target.z *= _forceFollowY;
		
		// Steps below 0.0001 are zeroed, so tiny residual gaps produce no movement.
		target.x = System.Math.Abs(target.x) < 0.0001 ? 0f: target.x;
		target.z = System.Math.Abs(target.z) < 0.0001 ? 0f: target.z;

		// When offset x is nonzero, the unit's x is ignored. The camera is instead pulled toward x
		// = 0 by its own x times smoothDeltaTime.
		target.x = _offset.x != 0f ? -this.transform.position.x * Time.smoothDeltaTime : target.x;
		
		this.transform.position += target;
		
		// The updateBehaviour hook runs only after a follow step. The easing path returns before
		// reaching it.
		updateBehaviour();
		
	}
	
	public float forceFollowY {
		get {
			return _forceFollowY;
		} set {
		 	_forceFollowY = value;
		}
	}
	
	public float offsetX {
		get {
			return _offset.x;
		} set {
		 	_offset.x = value;
		}
	}
}
