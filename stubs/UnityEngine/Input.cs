// Stand-in for Unity's Input: touches, mouse, keys and tilt that the host sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;

        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
            deltaPosition = Vector2.zero;
            tapCount = 1;
        }
    }

    public static class Input
    {
        static Touch[] _touches = new Touch[0], _nextTouches = new Touch[0];
        static Vector3 _mousePosition, _nextMousePosition;
        static bool _mouseDown, _lastMouseDown, _nextMouseDown;
        static HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _lastKeys = new HashSet<KeyCode>(), _nextKeys = new HashSet<KeyCode>();

        //----- set by the host, read from the next frame on

        // Touches for the next frame only.
        public static void SetTouches(Touch[] touches) { _nextTouches = (Touch[])touches.Clone(); }

        // The mouse (button 0) keeps this state until set again.
        public static void SetMouse(Vector3 position, bool down)
        {
            _nextMousePosition = position;
            _nextMouseDown = down;
        }

        // The key is down for the next frame only.
        public static void PressKey(KeyCode key) { _nextKeys.Add(key); }

        public static void SetAcceleration(Vector3 value) { acceleration = value; }

        internal static void BeginFrame()
        {
            _touches = _nextTouches;
            _nextTouches = new Touch[0];
            _lastMouseDown = _mouseDown;
            _mouseDown = _nextMouseDown;
            _mousePosition = _nextMousePosition;
            _lastKeys = _keys;
            _keys = _nextKeys;
            _nextKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            _touches = _nextTouches = new Touch[0];
            _mousePosition = _nextMousePosition = Vector3.zero;
            _mouseDown = _lastMouseDown = _nextMouseDown = false;
            _keys = new HashSet<KeyCode>();
            _lastKeys = new HashSet<KeyCode>();
            _nextKeys = new HashSet<KeyCode>();
            acceleration = Vector3.zero;
        }

        //----- read by the game

        public static int touchCount { get { return _touches.Length; } }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        public static Vector3 mousePosition { get { return _mousePosition; } }
        /// <summary>
        /// Only button 0 is tracked, so any other button reads false; Unity also reports the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _mouseDown; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown && !_lastMouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !_mouseDown && _lastMouseDown; }

        public static bool GetKey(KeyCode key) { return _keys.Contains(key); }
        /// <summary>
        /// GetKeyDown reads the same set as GetKey, so a key pressed on two frames in a row is down
        /// on both; in Unity it is true only on the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _lastKeys.Contains(key) && !_keys.Contains(key); }

        // "Horizontal" and "Vertical" from the arrow and WASD keys.
        public static float GetAxis(string axisName)
        {
            // Values jump straight between -1, 0 and 1, and any other axis name gives 0; Unity
            // smooths keyboard axes and throws for an axis that is not set up.
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }

        static float Axis(KeyCode a, KeyCode b) { return _keys.Contains(a) || _keys.Contains(b) ? 1f : 0f; }

        public static Vector3 acceleration { get; private set; }
    }
}
