/*
 * Makes an object touchable. If the object has no collider, Start adds a thin box collider. A
 * touch stores the location and sends "onTouchObject" with this object up the hierarchy, where no
 * receiver is required.
 */
using UnityEngine;

public class TouchBehaviour : BaseBehaviour, ITouch {
	
	protected Vector3 _touchPosition;
	
	//---------------------
	public override void Start ()
	{
		_touchPosition = Vector3.zero;
		
		if(null == collider) {
			
			var boxCollider = gameObject.AddComponent<BoxCollider>();
			
			var ext = boxCollider.extents;
			// Only the z half-extent is set, to 0.2; x and y keep the size of the newly added box.
			ext.z = 0.2f;
			boxCollider.extents = ext;
		}
		
		base.Start();
	}
	
	public override void dealloc ()
	{
		base.dealloc ();
	}
	
	#region ITouch implementation
	
	public virtual void onTouch (Vector3 location)
	{
		_touchPosition = location;
		
		SendMessageUpwards("onTouchObject", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	#endregion
}
