/*
 * Switches a rope between hanging under physics and being pinned down. Start gathers the child
 * objects named Joint_2, Joint_3 and Joint_4. Setting isDescent to true makes them kinematic and
 * clamps their world y to at most 0.45, or 0.38 for Joint_3. Setting it to false zeroes their
 * local y and returns them to physics.
 */
using System;
using System.Linq;
using UnityEngine;

public class RopeDescentBehaviour : BaseBehaviour
{
	public override void Start ()
	{
		registerBehaviour ();
		_isStarted = true;

		_joint2 = GameObjectUtils.recursiveChildsByName (this.gameObject, "Joint_2", false);
		_joint3 = GameObjectUtils.recursiveChildsByName (this.gameObject, "Joint_3", false);
		_joint4 = GameObjectUtils.recursiveChildsByName (this.gameObject, "Joint_4", false);
		base.Start ();
	}
	
	public override void dealloc ()
	{
		_isStarted = false;
		_joint2 = null;
		_joint3 = null;
		_joint4 = null;
		
		base.dealloc();
	}
	
	/// <summary>
	/// Unregisters the behaviour and removes this component, leaving the GameObject in place;
	/// clearing _isStarted makes later isDescent writes do nothing.
	/// </summary>
	public void destroy()
	{
		_isStarted = false;
		this.unregisterBehaviour();
		GameObject.Destroy (this);
	}

	private bool _isStarted = false;
	private bool _isDescent = false;
	private GameObject[] _joint3;
	private GameObject[] _joint2;
	private GameObject[] _joint4;

	public bool isDescent
	{
		get
		{
			return this._isDescent;
		}
		set
		{
			// Writes before Start, or after dealloc or destroy, are ignored, and the stored flag
			// keeps its old value.
			if(!_isStarted) { return; }
			this._isDescent = value;

			if(this._isDescent) 
			{ 
				this.pickDownRope();
				
				return;
			}

			this.pickUpRope();
		}
	}
	
	private void pickUpRope()
	{
		Vector3 position;
		foreach(GameObject joint2 in _joint2)
		{
			position = joint2.transform.localPosition;
			position.y = 0;
			joint2.transform.localPosition = position;
			joint2.rigidbody.isKinematic = false;
		}
		
		foreach(GameObject joint4 in _joint4)
		{
			position = joint4.transform.localPosition;
			position.y = 0;
			joint4.transform.localPosition = position;
			joint4.rigidbody.isKinematic = false;
		}
		
		foreach(GameObject joint3 in _joint3)
		{
			position = joint3.transform.localPosition;
			position.y = 0;
			joint3.transform.localPosition = position;
			joint3.rigidbody.isKinematic = false;
		}
	}
	
	/// <summary>
	/// Each joint is made kinematic before it is moved, so the rigidbody no longer simulates it.
	/// For example, a joint at world y 0.7 drops to 0.45, while one at 0.3 stays where it is.
	/// </summary>
	private void pickDownRope()
	{
		Vector3 position;
		float maxY = 0.45f;
		foreach(GameObject joint2 in _joint2)
		{
			joint2.rigidbody.isKinematic = true;
			position = joint2.transform.position;
			position.y = Math.Min(maxY, position.y);
			joint2.transform.position = position;
		}
		
		foreach(GameObject joint4 in _joint4)
		{
			joint4.rigidbody.isKinematic = true;
			position = joint4.transform.position;
			position.y = Math.Min(maxY, position.y);
			joint4.transform.position = position;
		}
		
		foreach(GameObject joint3 in _joint3)
		{
			joint3.rigidbody.isKinematic = true;
			position = joint3.transform.position;
			position.y = Math.Min(0.38f, position.y);
			joint3.transform.position = position;
		}
	}
}
