/*
 * Draws a four-arrow pad in the lower-left corner of the screen and lights up the arrows that a
 * touch, mouse press or keyboard axis points at. Start calls Reset, which places the arrows, dims
 * them and works out the rectangle that bounds them; if registration fails, the pad is disabled.
 * Each update redraws the arrow highlights from the current input and then filters the
 * accelerometer reading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Joystick : BaseBehaviour
{
	Vector3 _lastAcceleration;
	int _left;
	int _right;
	int _top;
	int _bottom;
	
	[SerializeField]
	private GUITexture _arrowLeft;
	[SerializeField]
	private GUITexture _arrowRight;
	[SerializeField]
	private GUITexture _arrowDown;
	[SerializeField]
	private GUITexture _arrowUp;
	private List<GUITexture> _arrows;
	
	private Rect _touchZone;

	/// <summary>
	/// -1 before any input; cancelTouch runs only on the change from a positive count to zero.
	/// </summary>
	private int _tapCount = -1;
	
	private int _width = 60;
	private int _height = 50;
	
	/// <summary>
	/// Each arrow goes back to alpha 0.2 and zero scale, which is the unlit look, and _touchZone is
	/// rebuilt around the arrows.
	/// </summary>
	private void Reset() {
		_lastAcceleration = Vector3.zero;

		updatePositions ();

		_tapCount = -1;

		_arrows = new List<GUITexture>(4);
		_arrows.Add(_arrowLeft);
		_arrows.Add(_arrowUp);
		_arrows.Add(_arrowRight);
		_arrows.Add(_arrowDown);

		foreach(GUITexture texture in _arrows)
		{
			texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 0.2f);
			texture.transform.localScale = new Vector3(0, 0, 0);
		}

		_touchZone = GUIUtils.GetRectByGUIElements(_arrows.ToArray());
	}

	/// <summary>
	/// Pad edges come from screen fractions. On a 1000x800 screen, left is 10, right 180, top 200
	/// and bottom 8. The left arrow then sits at x 10, y 96 + 8 + 10 = 114, and is 60x50, while the
	/// up and down arrows are 50x60.
	/// </summary>
	private void updatePositions()
	{
		_left = (int)(Screen.width * 0.01f);
		_right = (int)(Screen.width * 0.18f);
		_top = (int)(Screen.height * 0.25f);
		_bottom = (int)(Screen.height * 0.01f);

		_arrowLeft.pixelInset = new Rect (_left, (_top - _bottom) * 0.5f  + _bottom + (_width - _height), _width, _height);
		_arrowUp.pixelInset = new Rect((_right - _left) * 0.5f + _left + (_width - _height), _top, _height, _width);
		_arrowRight.pixelInset = new Rect(_right, (_top - _bottom) * 0.5f + _bottom + (_width - _height), _width, _height);
		_arrowDown.pixelInset = new Rect((_right - _left) * 0.5f + _left + (_width - _height), _bottom, _height, _width);
	}
	
	public override void Start ()
	{
		Reset();
		
		if(!registerBehaviour())
		{
			this.Disable();
		}
	}

	/// <summary>
	/// Left empty, so the base Awake does not run for this component.
	/// </summary>
	public override void Awake ()
	{
	}

	public void Enable()
	{
		base.enabled = true;

		if(null == _arrows) { return; }
		foreach(GUITexture texture in _arrows)
		{
			texture.enabled = true;
		}
	}
	
	/// <summary>
	/// Unlike Enable, this does not check _arrows for null, so Reset must have run first.
	/// </summary>
	public void Disable()
	{
		base.enabled = false;

		foreach(GUITexture texture in _arrows)
		{
			texture.enabled = false;
		}
	}

	private bool isKeyboardUse()
	{
		return Math.Abs(Input.GetAxis ("Horizontal")) > 0.01f || Math.Abs(Input.GetAxis ("Vertical")) > 0.01f;
	}
	private int countTouch()
	{
		// Mouse and keyboard input count as a single touch.
		return Input.GetMouseButton(0) || isKeyboardUse() ? 1 : Input.touchCount;
	}
	
	private Vector2 touchPositionByIndex(int index)
	{
		if(isKeyboardUse())
		{ 
			// Maps the keyboard axes to a point 40% of the zone size from its centre, for example
			// 80 px right on a 200-wide zone at full axis, which stays inside the zone and past
			// the 20 px threshold.
			return new Vector2()
			{
				x = _touchZone.center.x + _touchZone.width * 0.4f * Input.GetAxis ("Horizontal"),
				y = _touchZone.center.y + _touchZone.height * 0.4f * Input.GetAxis ("Vertical"),
			};
		}

		return Input.touchCount > 0 ? Input.GetTouch(index).position : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	private void cancelTouch()
	{
		Reset ();
	}
	
	public override void updateBehaviour()
	{
		updateTaps ();
		updateAccelerometer ();
	}

	private void updateAccelerometer()
	{
		// Swaps the device axes. Readings below 0.008 are zeroed, and a reading in the same
		// direction as last frame gets a wider 0.04 dead zone.
		float x = - Input.acceleration.y;
		float y = Input.acceleration.x ;

		x = Math.Abs(x) < 0.008f ? 0 : x;

		if(MathUtil.sign(_lastAcceleration.y) == MathUtil.sign(-x))
		{
			x = Math.Abs(x) < 0.04f ? 0 : x;
		}

		// Any magnitude from 0.5 up to 0.7 snaps to -0.55 whatever its sign. After the scaling
		// below, that gives -2.2 + 2.2 = 0.
		y = Math.Abs(y) >= 0.5f && Math.Abs(y) < 0.7f ? -0.55f : y;
		if(MathUtil.sign(_lastAcceleration.x) == MathUtil.sign(y))
		{
			y = Math.Abs(y) < 0.04f ? 0 : y;
		}

		x *= 2;
		y = y * 4 + 2.2f;

		_lastAcceleration = Input.acceleration;
	}
	
	private void updateTaps() {
		int countTouch = this.countTouch();

		if (0 == countTouch && _tapCount > 0) {
			_tapCount = 0;
			cancelTouch ();
			return;
		}

		_tapCount = countTouch;
		
		// All arrows are dimmed first, so only those hit this frame end up lit.
		foreach(GUITexture texture in _arrows)
		{
			texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 0.2f);
			texture.transform.localScale = new Vector3(0, 0, 0);
		}

		const float arrowSettedScale = 0.01f;
		for(int i = 0; i < _tapCount; ++i) {
			Vector2 position = touchPositionByIndex(i);
			
			// Points outside the pad rectangle are ignored. Within it, an offset of more than 20
			// px on an axis lights that side's arrow, and both axes can light at once for
			// diagonals.
			if(!_touchZone.Contains(position)) { continue; }

			float deltaX = position.x - _touchZone.center.x;
			float deltaY = position.y - _touchZone.center.y;

			if(Math.Abs(deltaX) > 20) {
				var texture = deltaX < 0 ? _arrowLeft : _arrowRight;
				texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 1);
				texture.transform.localScale = new Vector3(arrowSettedScale, arrowSettedScale, arrowSettedScale);
			}
			
			if(Math.Abs(deltaY) > 20) {
				var texture = deltaY < 0 ? _arrowDown : _arrowUp;
				texture.color = new Color(texture.color.r, texture.color.g, texture.color.b, 1);
				texture.transform.localScale = new Vector3(arrowSettedScale, arrowSettedScale, arrowSettedScale);
			}
		}
	}
}
