/*
 * Plays a camera intro that starts zoomed far out and closes in to the camera's original
 * orthographic size. prepareAnimation saves that size as the floor and jumps to 450; each step
 * then shrinks the size at a rising speed, clamped at the floor. isDone ends the action when the
 * time runs out or the floor is reached, and stop restores the camera and sends
 * onShowSceneComplete to the target.
 */
using System;
using UnityEngine;

public class ShowSceneAction : TimeAction
{
	private int _maxCameraSize = 450;

	private float _speed = 5f;

	protected float _orthographicSize = 2.1f;

	protected virtual int direction
	{
		get
		{
			return -1;
		}
	}

	protected virtual UnityEngine.Camera mainCamera
	{
		get
		{
			if (null == _camera)
			{
				_camera = UnityEngine.Camera.main;
			}
			if (null == _camera)
			{
				_camera = GameObject.FindGameObjectWithTag(GameConstants.kMainCameraTag).camera;
			}
			return _camera;
		}
	}

	private UnityEngine.Camera _camera { get; set; }

	private bool useRotate
	{
		get
		{
			// Spinning applies only when the saved starting size is exactly 2.1.
			return _orthographicSize == 2.1f;
		}
	}

	public ShowSceneAction(float time)
		: base(time)
	{
	}

	public override void dealloc()
	{
		_camera = null;
		base.dealloc();
	}

	public override void startWithTarget(GameObject target)
	{
		base.startWithTarget(target);
		prepareAnimation();
	}

	public override void step(float dt)
	{
		base.step(dt);
		UnityEngine.Camera camera = mainCamera;
		// Speed grows by 0.1 per step from 5 up to a cap of 10, so the zoom accelerates.
		_speed += 0.1f;
		_speed = Math.Min(_speed, 10f);
		// direction is -1 here, so each step shrinks the size by 5.1 to 10 units; at 450 and max speed it
		// takes roughly 44 steps to reach the floor.
		camera.orthographicSize += _speed * direction;
		camera.orthographicSize = Math.Max(_orthographicSize, camera.orthographicSize);
		if (useRotate)
		{
			camera.transform.Rotate(new Vector3(0f, 0f, 10 * direction));
		}
	}

	public override bool isDone()
	{
		bool isFinished = base.isDone() || mainCamera.orthographicSize == _orthographicSize;
		if (isFinished)
		{
			stop();
		}
		return isFinished;
	}

	public override void stop()
	{
		onStop();
		base.stop();
	}

	protected virtual void onStop()
	{
		if (useRotate)
		{
			mainCamera.transform.rotation = Quaternion.identity;
		}
		mainCamera.orthographicSize = _orthographicSize;
		_target.SendMessage("onShowSceneComplete");
	}

	protected virtual void prepareAnimation()
	{
		UnityEngine.Camera camera = mainCamera;
		// Replaces the background with the configured color only when its text form matches one
		// fixed color; comparing text ignores tiny float differences.
		camera.backgroundColor = (camera.backgroundColor.ToString().Equals(new Color(0.192f, 0.302f, 0.475f, 0.02f).ToString()) ? GameConstants.kCameraBackgroundColor : camera.backgroundColor);
		_orthographicSize = camera.orthographicSize;
		camera.orthographicSize = _maxCameraSize;
		if (useRotate)
		{
			camera.transform.Rotate(new Vector3(0f, 0f, 1000f));
		}
	}
}
