using UnityEngine;

/// <summary>
/// Zooms the follower's camera to an orthographic size over the duration. Zooming out also stops
/// the camera following the unit, so it drifts back to the centre of the ring; zooming in follows
/// again.
/// </summary>
public class CameraZoomAction : ActionInterval
{
    private const float kCenteredOffsetX = 1f;

    private CameraFollower _follower;
    private float _orthographicSize;
    private float _startOrthographicSize;
    private bool _isZoomOut;

    public CameraZoomAction(float duration, CameraFollower follower, float orthographicSize, bool isZoomOut = false)
        : base(duration)
    {
        _follower = follower;
        _orthographicSize = orthographicSize;
        _isZoomOut = isZoomOut;
    }

    public override void dealloc()
    {
        _follower = null;
        base.dealloc();
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);
        _startOrthographicSize = zoomedCamera.orthographicSize;
        _follower.offsetX = _isZoomOut ? kCenteredOffsetX : 0;
    }

    public override void update(float time)
    {
        // The last step lands on the exact size, which the mini-game start compares against.
        zoomedCamera.orthographicSize = time >= 1 ? _orthographicSize : Mathf.Lerp(_startOrthographicSize, _orthographicSize, time);
    }

    private Camera zoomedCamera
    {
        get { return _follower.gameObject.camera; }
    }
}
