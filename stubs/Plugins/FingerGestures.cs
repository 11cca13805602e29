// Stand-in for FingerGestures: drag and finger-up events read each frame from the Input state
// (touch 0, or the mouse when there is no touch), raised before the Update messages.
using UnityEngine;

public class FingerGestures
{
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
    public delegate void DragEndEventHandler(Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

    // How far (pixels) a finger moves from where it went down before it counts as a drag.
    public static float dragThreshold = 5f;

    static DragMoveEventHandler _onDragMove;
    static DragEndEventHandler _onDragEnd;
    static FingerUpEventHandler _onFingerUp;
    static bool _isHooked;

    static bool _isDown;
    static bool _isDragging;
    static Vector2 _startPos;
    static Vector2 _lastPos;
    static float _downTime;

    public static event DragMoveEventHandler OnDragMove
    {
        add { hook(); _onDragMove += value; }
        remove { _onDragMove -= value; }
    }

    public static event DragEndEventHandler OnDragEnd
    {
        add { hook(); _onDragEnd += value; }
        remove { _onDragEnd -= value; }
    }

    public static event FingerUpEventHandler OnFingerUp
    {
        add { hook(); _onFingerUp += value; }
        remove { _onFingerUp -= value; }
    }

    static void hook()
    {
        if (_isHooked) return;
        _isHooked = true;
        Engine.beforeUpdate += update;
    }

    static void update()
    {
        bool down;
        Vector2 pos;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            pos = touch.position;
            down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
        }
        else
        {
            pos = Input.mousePosition;
            down = Input.GetMouseButton(0);
        }

        if (down && !_isDown)
        {
            _isDown = true;
            _isDragging = false;
            _startPos = pos;
            _lastPos = pos;
            _downTime = Time.time;
            return;
        }
        if (down)
        {
            Vector2 delta = pos - _lastPos;
            _lastPos = pos;
            if (!_isDragging && (pos - _startPos).magnitude > dragThreshold) _isDragging = true;
            if (_isDragging && delta != Vector2.zero && _onDragMove != null) _onDragMove(pos, delta);
            return;
        }
        if (!_isDown) return;

        if (Input.touchCount > 0) _lastPos = pos;
        _isDown = false;
        if (_isDragging)
        {
            _isDragging = false;
            if (_onDragEnd != null) _onDragEnd(_lastPos);
        }
        // The finger index is always 0 here, because only one finger or the mouse is followed;
        // FingerGestures itself reports the index of the finger that was lifted.
        if (_onFingerUp != null) _onFingerUp(0, _lastPos, Time.time - _downTime);
    }
}
