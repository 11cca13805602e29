/*
 * Pins objects to a fraction of the screen: each instance keeps percentages of the long and short
 * screen sides, and one main instance, in OnGUI, repositions every registered instance whenever
 * the screen size changes. A GUIText moves by pixel offset; other objects move through their
 * camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class NormalizePositionBehaviour : MonoBehaviour
{
    /// <summary>
    /// The first instance enabled, and the only one that polls the screen size. When it is
    /// destroyed, another instance takes over only on its own first enable.
    /// </summary>
    private static NormalizePositionBehaviour _mainScript = null;
    private static List<NormalizePositionBehaviour> _updatedScripts;

    private float _screenWidth;
    private float _screenHeight;

    [SerializeField]
    private float _percentX = -1f;

    [SerializeField]
    private float _percentY = -1f;

    private bool _isFirstEnabled = true;

    private void OnEnable()
    {
        // Only the first enable of an instance registers and positions it; later re-enables do
        // nothing.
        if (!_isFirstEnabled)
        {
            return;
        }
        _isFirstEnabled = false;

        _mainScript = null == _mainScript ? this : _mainScript;
        _updatedScripts = _updatedScripts == null ?
            new List<NormalizePositionBehaviour>()
            : _updatedScripts;

        updatePosition();

        if (_updatedScripts.Contains(this))
        {
            return;
        }
        _updatedScripts.Add(this);
    }

    private void OnDestroy()
    {
        _mainScript = _mainScript == this ? null : _mainScript;
        if (_updatedScripts == null)
        {
            return;
        }
        _updatedScripts.Remove(this);
    }

    private bool updateGuiTextPosition()
    {
        if (null == guiText)
        {
            return false;
        }

        // A GUIText is placed by pixel offset alone, so the object is first brought to the world
        // origin: local position is zeroed, then set to minus the resulting world position.
        if (Math.Abs(transform.position.x) > 1e-3 ||
            Math.Abs(transform.position.y) > 1e-3 ||
            Math.Abs(transform.position.z) > 1e-3)
        {
            transform.localPosition = Vector3.zero;
            transform.localPosition = -transform.position; 
        }

        int width = Math.Max(Screen.width, Screen.height);
        int height = Math.Min(Screen.width, Screen.height);
        // In portrait the offset is scaled by long over short, for example by 1.5 on a 640×960
        // screen.
        float aspectScale = Screen.height > Screen.width ? (float)width / (float)height : 1f;
        guiText.pixelOffset = new Vector2(width * _percentX * aspectScale, height * _percentY * aspectScale);

        return true;
    }

    private bool updateTransformPosition()
    {
        Vector3 pos = transform.position;
        Camera cam = GameObjectUtils.findCameraByObject(transform);
        float width = Math.Max(Screen.width, Screen.height);
        float height = Math.Min(Screen.width, Screen.height);

        // Percentages of -1 on both axes mean none were set, so they are read from the object's
        // current screen position and the first call leaves the object where it is.
        if (_percentX == -1f && _percentY == -1f)
        {
            Vector3 screenPos = cam.WorldToScreenPoint(transform.position);

            _percentX = screenPos.x / width;
            _percentY = screenPos.y / height;
        }

        pos.x = width * _percentX;
        pos.y = height * _percentY;
        pos.z = 0;
        // z is 0 for the screen-to-world conversion, then the object's own z is restored.
        pos = cam.ScreenToWorldPoint(pos);
        pos.z = transform.position.z;
        transform.position = pos;

        return true;
    }

    private bool updatePosition()
    {
        if (!enabled)
        {
            return false;
        }
        return updateGuiTextPosition() || updateTransformPosition();;
    }

    void OnGUI()
    {
        if (_mainScript != this)
        {
            return;
        }

        if (Screen.width == _screenWidth && Screen.height == _screenHeight)
        {
            return;
        }
        _screenWidth = Screen.width;
        _screenHeight = Screen.height;

        foreach (NormalizePositionBehaviour script in _updatedScripts)
        {
            script.updatePosition();
        }
    }
}
