/*
 * Tracks screen touches and mouse clicks and, on release, casts a ray from the camera that sends
 * an onTouch message to whatever it hits on two configurable layers. update is called each frame:
 * while touches exist they are stored, and once they end each stored position is raycast. The zone
 * properties separately report whether a current touch lies inside a screen rectangle.
 */
using UnityEngine;

public class TouchController: IDealloc
{
	public int touchedLayer1 { get { return _touchedLayer1; } set { _touchedLayer1 = value; } }
	public int touchedLayer2 { get { return _touchedLayer2; } set { _touchedLayer2 = value; } }
	public Rect touchZone { get { return _touchZone; } set { _touchZone = value; } }
	
	public bool isTouchedNow{ get {
		int touchesCount = countTouch();
		for(int i=0; i<touchesCount; ++i){
				var touchPosition = touchPositionByIndex(i);
				if(_touchZone.Contains(touchPosition)){
						return true;
				}
		}
		return false;
	}}

  public Vector2 touchPosition { get {
    int touchesCount = countTouch();
    for(int i=0; i<touchesCount; ++i){
        var touchPosition = touchPositionByIndex(i);
        if(_touchZone.Contains(touchPosition)){
            return touchPosition;
        }
    }
    return Vector3.zero;
  }}
	
	private Touch[] _touches;
	private Camera _viewCamera;
	private Rect _touchZone;
	
	private int _touchedLayer1 = GameConstants.ARENA_LAYER;
	private int _touchedLayer2 = GameConstants.UNITS_LAYER;

	private int countTouch(){
		// A held left mouse button counts as a single touch; otherwise the device touch count is
		// used.
		return Input.GetMouseButton(0) ? 1 : Input.touchCount;
	}
	
	private Vector2 touchPositionByIndex(int index){
		return Input.touchCount > 0 ? Input.GetTouch(index).position : 
			new Vector2(Input.mousePosition.x,Input.mousePosition.y);
	}

	public TouchController(Camera camera)
	{
		_touchZone = new Rect(0.0f, 0.0f, camera.GetScreenWidth(), camera.GetScreenHeight());
		_touches = new Touch[0];
		_viewCamera = camera;
	}
	
	public virtual void dealloc()
	{
		_touches = null;
		_viewCamera = null;
	}
	
	public virtual bool update()
	{
		// handlePressUp returns true on every path, so update always reports true.
		return handlePressDown() || handlePressUp();
	}
	
	private bool handlePressDown()
	{
		if (Input.touches.Length == 0)
			return false;
		_touches = Input.touches;
		return true;
	}
	
	private bool handlePressUp()
	{
		if (Input.GetMouseButtonUp(0))
		{
			handleTouch(Input.mousePosition);
			return true;
		}
		
		// Input.touches is empty here, so the touches saved on the previous frame have ended and
		// each is treated as a release.
		foreach (var touch in _touches)
		{
			handleTouch(touch.position);
		}
		_touches = Input.touches;
		return true;
	}
	
	private void handleTouch(Vector3 touchPosition)
	{
		var ray = _viewCamera.ScreenPointToRay(touchPosition);
		RaycastHit hitInfo;
		// The line cast reaches 10 units along the ray, and the mask sets one bit per layer;
		// layers 8 and 9 would give mask 768.
		if (!Physics.Linecast(ray.origin, ray.origin + ray.direction * 10.0f, out hitInfo, (1 << _touchedLayer1) | (1 << _touchedLayer2)))
			return;
		if (null == hitInfo.transform)
			return;
		// DontRequireReceiver lets hits on objects without an onTouch handler pass silently; the
		// receiver gets the world hit point.
		hitInfo.transform.SendMessage("onTouch", hitInfo.point, SendMessageOptions.DontRequireReceiver);
	}
}
