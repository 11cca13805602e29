/*
 * Keeps a vertical friends list and a scrollbar slider in step while the user drags either one,
 * driven by FingerGestures drag and finger-up events. The slider's track runs from its start
 * position down to world y 0.4, and the list's track runs from its start position up by the height
 * given to setScrollableHeight. MoveSlots and MoveSlider map a position on one track
 * proportionally onto the other. When a list drag ends, coroutines either step the list toward a
 * 0.4-unit grid or spring it back from an overscroll, and _weCanDrag blocks dragging while the
 * spring-back runs.
 */
using UnityEngine;
using System.Collections;

public class ScrollerBehaviour : MonoBehaviour {
	
	//ссылка на кнопку со слайдера
	[SerializeField] tk2dButtonPress sliderButton;
	
	[SerializeField] private Transform friendsParentObject;
	[SerializeField] private Transform scrollBar;       
	[SerializeField] private Transform slider;
	[SerializeField] private Camera menuCam;       
	
	private Vector3 sliderStartPosition;                
    private Vector3 sliderEndPosition; 
	
	/// <summary>
	/// Previous y minus new y of whichever object was last moved, so a positive value means it
	/// moved down. OnDragEndFunction reads its sign to pick the snap direction.
	/// </summary>
	private float deltaY;
	private float bounceSpeed;

	private Vector3 friendsStartPosition;
    private Vector3 friendsEndPosition;
    /// <summary>
    /// Set to a quarter of the overscroll distance, so the four steps of BounceEffectUp or
    /// BounceEffectDown cover it. counter counts those steps.
    /// </summary>
    private float stepY; // шаг смещения пружинкогого эффекта
    private int counter;

    private bool _listOfFriendsWasDragged;
    private bool _sliderIsDragging;

    private float sliderStartEndPosDiff;
    private float friendsStartEndPosDiff;

    /// <summary>
    /// Cleared while a spring-back coroutine runs. Those coroutines are started from IEnumerator
    /// values and so cannot be stopped by name, and drag input is ignored instead.
    /// </summary>
    private bool _weCanDrag = true;

	// Use this for initialization
	void Start () {
		sliderStartPosition = slider.transform.position;
        // The end keeps the start's x and z but uses a fixed world y of 0.4, so the slider must
        // start above 0.4 for the range checks in OnDragMoveFunction to pass.
        sliderEndPosition = new Vector3(sliderStartPosition.x, 0.4f, sliderStartPosition.z);
	}
	
    /// <summary>
    /// Records the list's current position as the start of its travel and puts the end
    /// countElements*cellHeight above it; for example, 5 elements of 0.4 put the end 2.0 higher.
    /// Call it while the list is at its start and before any drag, since both mapping methods
    /// divide by this span.
    /// </summary>
    public void setScrollableHeight(int countElements, float cellHeight) {
        friendsStartPosition = friendsParentObject.transform.position;
        friendsEndPosition = new Vector3(friendsParentObject.transform.position.x, friendsStartPosition.y + countElements * cellHeight, friendsParentObject.transform.position.z);
    }
    
    // - вызывается при первом тапе по слайдеру
    public void onSliderClick() {
        this._sliderIsDragging = true;
    }
    
    
	// Update is called once per frame
	void Update () {
	}
	
    /// <summary>
    /// The handlers are attached to static FingerGestures events, and removing them in OnDisable
    /// stops events from reaching a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {

        FingerGestures.OnDragMove += OnDragMoveFunction;
        FingerGestures.OnDragEnd += OnDragEndFunction;

        FingerGestures.OnFingerUp += OnFingerUpFunction;
    }

    void OnDisable()
    {
        
        FingerGestures.OnDragMove -= OnDragMoveFunction;
        FingerGestures.OnDragEnd -= OnDragEndFunction;
        
        FingerGestures.OnFingerUp -= OnFingerUpFunction;
    }


    void OnDragMoveFunction(Vector2 fingerPos, Vector2 delta)
    {

        // тапнули по слайдеру
        if (this._sliderIsDragging && _weCanDrag) {
            // Unity stops coroutines by name only if they were started by name. The snapping
            // coroutines are, so a new drag cancels any snap in progress.
            StopCoroutine("BounceUp");
            StopCoroutine("BounceDown");
            
            Vector3 currentSliderPosition = slider.transform.position;
            
            // ползунок уехал центры
            if (menuCam.ScreenToWorldPoint(fingerPos).y >= sliderEndPosition.y && menuCam.ScreenToWorldPoint(fingerPos).y <= sliderStartPosition.y) {

                slider.transform.position = new Vector3(slider.transform.position.x, menuCam.ScreenToWorldPoint(fingerPos).y, slider.transform.position.z);
            } else if (menuCam.ScreenToWorldPoint(fingerPos).y < sliderEndPosition.y) {

                slider.transform.position = sliderEndPosition;
                friendsParentObject.transform.position = friendsEndPosition;
            } else if (menuCam.ScreenToWorldPoint(fingerPos).y > sliderStartPosition.y) {

                slider.transform.position = sliderStartPosition;
                friendsParentObject.transform.position = friendsStartPosition;
            }

            deltaY = currentSliderPosition.y - slider.transform.position.y;
            
            if(slider.transform.position.y <= sliderStartPosition.y) {
                if(slider.transform.position.y >= sliderEndPosition.y) {
                    // MoveSlots runs only while the slider is inside its track; at either end the
                    // list has already been pinned above.
                    MoveSlots();
                }
            }
        } else {
            //тапнули по списку друзей
            if (menuCam.ScreenToWorldPoint(fingerPos).x >= -1 && menuCam.ScreenToWorldPoint(fingerPos).x <= 0.7f) {
                // List drags count only inside a fixed world rectangle, x from -1 to 0.7 and y
                // from 0.1 to 1.4, and not while a spring-back is running.
                if (menuCam.ScreenToWorldPoint(fingerPos).y <= 1.4f && menuCam.ScreenToWorldPoint(fingerPos).y >= 0.1f && _weCanDrag) {
                
                    _listOfFriendsWasDragged = true;
                    StopCoroutine("BounceUp");
                    StopCoroutine("BounceDown");
                    
                    Vector3 currentFriendsPosition = friendsParentObject.transform.position;
                    
                    // Overscroll is limited to 0.4 units past either end. Beyond that, movement
                    // further out is ignored, while movement back toward the range still applies.
                    if(friendsParentObject.transform.position.y - friendsEndPosition.y >= 0.4f) {
                        if(menuCam.ScreenToWorldPoint(delta).y > 0){
                            return;
                        }
                    }
                    
                    if(friendsParentObject.transform.position.y - friendsStartPosition.y <= -0.4f) {
                        if(menuCam.ScreenToWorldPoint(delta).y < 0){
                            return;
                        }
                    }
                    
                    friendsParentObject.transform.position = new Vector3(friendsParentObject.transform.position.x, friendsParentObject.transform.position.y + menuCam.ScreenToWorldPoint(delta).y, friendsParentObject.transform.position.z);
                    
                    deltaY = currentFriendsPosition.y - friendsParentObject.transform.position.y;
                    
                    
                    // While the list is overscrolled, the slider is not updated.
                    if (friendsParentObject.transform.position.y >= friendsStartPosition.y && friendsParentObject.transform.position.y <= friendsEndPosition.y) {
                        MoveSlider();
                    }
                }
            }
        }
    }
    
    void OnDragEndFunction(Vector2 fingerPos)
    {
        if(_listOfFriendsWasDragged) {
            _listOfFriendsWasDragged = false;
            
            if (friendsParentObject.transform.position == friendsStartPosition || friendsParentObject.transform.position == friendsEndPosition) {
                    return;
                }

            if (friendsParentObject.transform.position.y > friendsStartPosition.y && friendsParentObject.transform.position.y < friendsEndPosition.y) {
                // Inside the range, the sign of the last move picks the snap direction. A last
                // move downward (deltaY > 0) continues down with BounceDown; otherwise BounceUp
                // runs.
                if (deltaY > 0) {
                    StartCoroutine("BounceDown");
                } else {
                    StartCoroutine("BounceUp");
                }
            } else {
                if (friendsParentObject.transform.position.y < friendsStartPosition.y) {
                    // Spring-back from below the start: if the list is 0.2 below, stepY is 0.05,
                    // and BounceEffectUp makes four such steps 0.05 s apart before pinning the
                    // list to friendsStartPosition.
                    stepY = (friendsStartPosition.y - friendsParentObject.transform.position.y) / 4;
                    StartCoroutine(BounceEffectUp());
                }
                if (friendsParentObject.transform.position.y > friendsEndPosition.y) {
                    // stepY is negative here, so the addition in BounceEffectDown moves the list
                    // down toward its end.
                    stepY = (friendsEndPosition.y - friendsParentObject.transform.position.y) / 4;
                    StartCoroutine(BounceEffectDown());
                }
            }
        } else if (_sliderIsDragging) {
            _sliderIsDragging = false;
            
            // что бы не трясло если палец вернулся в стартовое или конечное положение
            if (slider.transform.position == sliderStartPosition || slider.transform.position == sliderEndPosition) {
                return;
            }

            if (slider.transform.position.y > sliderStartPosition.y) {

                slider.transform.position = sliderStartPosition;
                friendsParentObject.transform.position = friendsStartPosition;
            }

            if (slider.transform.position.y < sliderEndPosition.y) {

                slider.transform.position = sliderEndPosition;
                friendsParentObject.transform.position = friendsEndPosition;
            }
        }

    }
    
    void OnFingerUpFunction(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
         // Any finger lift ends slider mode, so the next drag is treated as a list drag unless
         // onSliderClick is called again.
         _sliderIsDragging = false;
    }


    /// <summary>
    /// Moves the list up 0.0125 per step every 0.005 s and moves the slider with it. It restarts
    /// itself by name while (y - 1) % 0.4 exceeds 0.0125, so it stops near positions 1 + 0.4k. For
    /// example, at y 1.7 the remainder is 0.3 and it continues, while at 1.8 the remainder is near
    /// 0 and it stops. In C# the remainder keeps the sign of y - 1, so below y 1 the loop ends
    /// after one step.
    /// </summary>
    IEnumerator BounceUp()
    {
        if(friendsParentObject.transform.position.y > friendsEndPosition.y)
        {
            StopCoroutine("BounceUp");
            slider.transform.position = sliderEndPosition;
        }
        else
        {
            Vector3 currentFriendsPosition = friendsParentObject.transform.position;
            friendsParentObject.transform.position = new Vector3(friendsParentObject.transform.position.x, friendsParentObject.transform.position.y + 0.0125f, friendsParentObject.transform.position.z);
            deltaY = currentFriendsPosition.y - friendsParentObject.transform.position.y;
            MoveSlider();
            yield return new WaitForSeconds(0.005f);
            
            if(((friendsParentObject.transform.position.y - 1)%0.4)>(0.0125)){
                StartCoroutine("BounceUp");
            } else {
                StopCoroutine("BounceUp");
                yield return null;
            }
        }
    }

    /// <summary>
    /// Mirror of BounceUp: it steps the list down by 0.0125 and uses the same grid test to stop. If
    /// the list is already below its start, it only pins the slider to the slider's start.
    /// </summary>
    IEnumerator BounceDown()
    {
        
        
        if(friendsParentObject.transform.position.y  < friendsStartPosition.y)
        {
            StopCoroutine("BounceDown");
            slider.transform.position = sliderStartPosition;
        }
        else
        {
            
            Vector3 currentFriendsPosition = friendsParentObject.transform.position;
            friendsParentObject.transform.position = new Vector3(friendsParentObject.transform.position.x, friendsParentObject.transform.position.y - 0.0125f, friendsParentObject.transform.position.z);
            deltaY = currentFriendsPosition.y - friendsParentObject.transform.position.y;
            MoveSlider();
            yield return new WaitForSeconds(0.005f);
            
            if(((friendsParentObject.transform.position.y - 1)%0.4)>(0.0125)){
                StartCoroutine("BounceDown");
            } else {
                StopCoroutine("BounceDown");
                yield return null;
            }
        }
    }

    /// <summary>
    /// Restarts itself every 0.05 s until counter reaches 4. Then it pins the list exactly to its
    /// start, which removes rounding left by the steps, resets counter and re-enables dragging.
    /// counter is shared with BounceEffectDown.
    /// </summary>
    IEnumerator BounceEffectUp ()
    {
        if (counter < 4) {
            _weCanDrag = false;
            friendsParentObject.transform.position = new Vector3(friendsParentObject.transform.position.x, friendsParentObject.transform.position.y + stepY, friendsParentObject.transform.position.z);
            counter++;
            yield return new WaitForSeconds (0.05f);
            StartCoroutine(BounceEffectUp());
        } else {
            friendsParentObject.transform.position = friendsStartPosition;
            counter = 0;
            _weCanDrag = true;
        }
    }
    
    IEnumerator BounceEffectDown ()
    {
        if (counter < 4) {
            _weCanDrag = false;
            friendsParentObject.transform.position = new Vector3(friendsParentObject.transform.position.x, friendsParentObject.transform.position.y + stepY, friendsParentObject.transform.position.z);
            counter++;
            yield return new WaitForSeconds (0.05f);
            StartCoroutine(BounceEffectDown ());
        } else {
            friendsParentObject.transform.position = friendsEndPosition;
            counter = 0;
            _weCanDrag = true;
        }
    }
    
    /// <summary>
    /// Maps the list's offset into the slider's track with the direction flipped, since the list
    /// travels up while the slider travels down. For example, with a slider track from 1.4 to 0.4
    /// (height 1.0) and a list span of 2.0, a list 1.0 above its start gives y = -0.5, so the
    /// slider sits at 0.9.
    /// </summary>
    void MoveSlider ()
    {
        float friendsScrollerHeight = friendsEndPosition.y - friendsStartPosition.y;
        float sliderScrollerHeight = sliderStartPosition.y - sliderEndPosition.y;
        
        float y = (friendsParentObject.transform.position.y - friendsStartPosition.y) / friendsScrollerHeight * sliderScrollerHeight * (-1);
        slider.transform.position = new Vector3 (slider.transform.position.x, sliderStartPosition.y + y, slider.transform.position.z);
    }

    
    /// <summary>
    /// Inverse of MoveSlider: with the same numbers, a slider at 0.9 is 0.5 of the way down its
    /// track and puts the list 1.0 above its start.
    /// </summary>
    void MoveSlots ()
    {
        float sliderScrollerHeight = sliderStartPosition.y - sliderEndPosition.y;
        float friendsScrollerHeight = friendsEndPosition.y - friendsStartPosition.y;
        

        float y = (sliderStartPosition.y - slider.transform.position.y) / sliderScrollerHeight * friendsScrollerHeight ;
        friendsParentObject.transform.position = new Vector3 (friendsParentObject.transform.position.x, friendsStartPosition.y + y, friendsParentObject.transform.position.z);

    }
}
