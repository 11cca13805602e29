/*
 * Turns touches from TouchController into single swipes: the first touched frame sets a start
 * point, and when the finger has moved more than _maxSwipeOffset on either axis, one frame reports
 * isSwiped with the dominant axis as the direction. Further movement in the same touch is ignored
 * until the finger is lifted.
 */
using System;
using UnityEngine;

public class SwipeController : TouchController {
	private Vector3 _touchPosition;
	private Vector2 _touchStartPosition;
	private bool _isTouched;
	private bool _isUsedSwipe;
	private bool _isSwiped;
	private Vector2 _swipeDirection;
	private float _maxSwipeOffset;

	public SwipeController(Camera camera, Rect touchzone, float maxSwipeOffset = 200) : base(camera) {
		touchZone = touchzone;
		_touchStartPosition = Vector3.zero;
		_touchPosition = Vector3.zero;
		_maxSwipeOffset = maxSwipeOffset;
		_isSwiped = false;
		_isUsedSwipe = false;
	}

	public override void dealloc() {
		base.dealloc ();
	}

	public void reset() {
		_touchPosition = Vector3.zero;
		_touchStartPosition = Vector3.zero;
		_swipeDirection = Vector2.zero;
		_isTouched = false;
		_isUsedSwipe = false;
		_isSwiped = false;
	}

	public override bool update() {
		return handleSwipe();
	}

	private bool handleSwipe() {		
		bool isTouched = isTouchedNow;
		
		if (false == isTouched) {
			_isTouched = false;
			_isSwiped = false;
			// Lifting the finger clears both flags, so the next touch starts a new gesture.
			return true;
		}
		
		_touchPosition = touchPosition;	
		// On the first touched frame this still measures from the previous start point, but no
		// swipe can fire there because _isTouched is false.
		float offset = Math.Max(Math.Abs(_touchPosition.x - _touchStartPosition.x), Math.Abs(_touchStartPosition.y - _touchPosition.y));
		_swipeDirection = Vector2.zero;
		
		bool isSwipeOccurs = Math.Abs(offset) > _maxSwipeOffset;

		if (isTouched && !_isTouched) {
			_isUsedSwipe = false;
			_touchStartPosition = _touchPosition;
		}

		_isSwiped = isSwipeOccurs && isTouched && _isTouched && !_isUsedSwipe;
		if (_isSwiped) {			
			_isUsedSwipe = true;
			_swipeDirection.x = _touchPosition.x - _touchStartPosition.x;
			// y is start minus current, the opposite sign to x. Equal distances pick the vertical
			// axis, e.g. x 30 and y -30 give (0, -1).
			_swipeDirection.y = _touchStartPosition.y - _touchPosition.y;
			
			if (Math.Abs(_swipeDirection.x) > Math.Abs(_swipeDirection.y)) {
				_swipeDirection.x = MathUtil.sign(_swipeDirection.x);
				_swipeDirection.y = 0;
			}
			else {
				_swipeDirection.x = 0;
				_swipeDirection.y = MathUtil.sign(_swipeDirection.y);
			}
		}

		_isTouched = isTouched;
		return true;
	}
	
	public bool isSwiped {
		get { return _isSwiped; }
	}

	public Vector2 swipeDirection {
		get { return _swipeDirection; }
	}
}
