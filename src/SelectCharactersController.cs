/*
 * Runs a horizontal carousel of character cards, one per player in
 * GameFacade.globalValues.players. Each frame onUpdate first calls handleTouch, which turns taps
 * into a target card and drags into an impulse. handleMoveToTargetIndex then replaces the impulse
 * with a fixed speed toward any target. handleSwipe moves _xPosition by the impulse, lays out
 * every card and stores the card nearest the front as the selected character. A double tap on a
 * card or onPlayClick starts the game through Loader, except that locked cards in the lite version
 * show a purchase prompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectCharactersController : SceneSwitcher
{
	//--------------------------------------
	//  SERIALIZABLE VARIABLES
	//--------------------------------------
	[SerializeField] 	private GameObject _cardPrefab;
	[SerializeField] 	private Camera _mainCamera;
	
	/// <summary>
	/// 4 in the editor and 3 elsewhere; this bounds the magnitude of _impulse.
	/// </summary>
	private int			_maxImpulse;
	
	//--------------------------------------
	//  PRIVATE VARIABLES
	//--------------------------------------
	private List<GameObject> 			_cards;
	/// <summary>
	/// A rectangle in screen pixels; touches outside it are ignored.
	/// </summary>
	private Rect 						_touchZone;
	private bool						_isTouched;
	private UnityEngine.Vector2			_touchPosition;
	private UnityEngine.Vector2			_lastTouchPosition;
	/// <summary>
	/// Speed of _xPosition per second. It decays each frame in handleSwipe.
	/// </summary>
	private float 						_impulse;
	/// <summary>
	/// Carousel offset: card i sits at x = _xPosition + i, clamped to the range -(cards - 1) to 0,
	/// so a value of -k puts card k at x 0.
	/// </summary>
	private float 						_xPosition;
	private float 						_lastTouchTime;
	private int							_lastTouchIndex = -1;
	/// <summary>
	/// The card to move to, or -1 when there is no target.
	/// </summary>
	private int							_selectedIndex;
	/// <summary>
	/// When true, handleMoveToTargetIndex rounds the current index up rather than down.
	/// </summary>
	private bool 						_isLeftFindIndex;
	bool _isSwiped;

	public override void onInitialized() {
		base.onInitialized();
		
		GameFacade.alertButtonClicked += alertButtonClickedEvent;
		
		_lastTouchTime = 0;
		_lastTouchPosition = Vector3.zero;
		_touchPosition = Vector3.zero;
		_xPosition = 0;
		_impulse = 0;
		_maxImpulse = Application.isEditor ? 4 : 3;
		// Starting with the saved character as the target lets the first handleMoveToTargetIndex
		// find it already reached and clear the target.
		_selectedIndex = GameFacade.globalValues.selectedCharacter;
		
		_isTouched = false;
		
		_cards = new List<GameObject>();
		
		// All four values come from Screen.width. With a width of 1000 the zone is at x 10, y 180,
		// and is 980 wide and 400 high.
		_touchZone = new Rect(Screen.width * 0.01f, Screen.width * 0.18f, Screen.width * 0.98f, Screen.width * 0.4f);
		
		initCards();
		recalculateCardPositions();
	}
	
	public override void onStart() {
		base.onStart();
		
		soundController.playMenu2();
	}
	
	public override void dealloc() {
		GameFacade.alertButtonClicked -= alertButtonClickedEvent;
		
		_cards.Clear();
		_cards = null;
		
		base.dealloc();
	}
	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------
	
	public void alertButtonClickedEvent(string buttonTitle) {
		if (buttonTitle == "OK") {
			Application.OpenURL(GameConstants.kGooglePlayFullversionUrl);
		}
	}
	
	//--------------------------------------
	//  CALLBACKS CLICK BUTTONS
	//--------------------------------------
	
    public void onPlayClick() {
		if (_isPaused) return;
		
		// Matches the lock shown on cards 2 and up in initCards. The OK answer opens the store
		// page in alertButtonClickedEvent.
		if (GameConstants.IS_LITE_VERSION && GameFacade.globalValues.selectedCharacter >= 2) {
			GameFacade.showMessage(string.Empty, "Available only in full version. Would you like to buy it now?", GameConstants.BUTTONS_OK_CANCEL);
			return;
		}
		
        // _isPaused blocks repeated clicks and, through countTouch, all further touch input.
        _isPaused = true;
		
		switchToScene(Loader.SCENE_GAME);
    }

    public override void onBackClick() {
        if (_isPaused) return;
        _isPaused = true;
        
        Loader.Load(Loader.SCENE_MENU);
    }
	
	//--------------------------------------
	//  ANIMATING METHODS
	//--------------------------------------
	
	protected override void switchToScene(string sceneName) {
		Loader.Load(sceneName);
	}
	
	protected override void setMainCameraClearFlags(CameraClearFlags flags) {
	}
	
	//--------------------------------------
	//  LOGIC TOUCH
	//--------------------------------------
	private int countTouch() {
		// Returning 0 while paused stops touch handling once a scene change has started.
		if (_isPaused) return 0;
		
		// A held left mouse button counts as one touch, so mouse input follows the same path as
		// touches.
		return Input.GetMouseButton(0) ? 1 : Input.touchCount;
	}
	
	private Vector2 touchPositionByIndex(int index) {
		// Falls back to the mouse position when there are no touches.
		return Input.touchCount > 0 ? Input.GetTouch(index).position : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}
	
	//--------------------------------------
	//  PRIVATE METHODS
	//--------------------------------------
	
	private void initCards() {
		GameObject card;
		
		List<PlayerMetadata> players = GameFacade.globalValues.players;
		
		bool isLocked = false;
		GameObject lblName;
		float fontScale = 2.0f;
		
		for (int i = 0; i < players.Count; i++) {
			card = (GameObject)Instantiate(_cardPrefab);
			card.transform.parent = gameObject.transform;
			// Card scale grows with GameFactory.textMeshScale: 0.4 plus 0.4 times that value.
			GameObjectUtils.setScale(card, 0.4f + GameFactory.textMeshScale * 0.4f);
			
			// In the lite version, cards 2 and up show the lock.
			isLocked = GameConstants.IS_LITE_VERSION ? (i >= 2) : false;
			
			GameObjectUtils.setActive(GameObjectUtils.recursiveChildByName(card, "lock", true), isLocked);
			GameObjectUtils.setActive(GameObjectUtils.recursiveChildByName(card, "lblTime", true), false);
			GameObjectUtils.setActive(GameObjectUtils.recursiveChildByName(card, "upperLine", true), false);

			lblName = GameObjectUtils.childByName(card, GameConstants.lblName);
			// Longer names get smaller text: over 20 characters gives 1.2, over 15 gives 1.5,
			// otherwise 2. An 18-character name gets 1.5.
			fontScale = players[i].fullName.Length > 15 ? 1.5f : 2.0f;
			fontScale = players[i].fullName.Length > 20 ? 1.2f : fontScale;
			lblName.GetComponent<tk2dTextMesh>().scale = new Vector3(fontScale, fontScale, fontScale);
			GameObjectUtils.setText(lblName, players[i].fullName);
			
			_cards.Add(card);
			
			foreach (Transform child in card.transform) {
				if (child.gameObject.name != GameConstants.kIconName) continue;
				
				// Icon sprite names are 1-based, so card 0 uses kartochki_1.
				child.gameObject.GetComponent<tk2dSprite>().spriteId = child.gameObject.GetComponent<tk2dSprite>().GetSpriteIdByName("kartochki_" + (i + 1));
			}
		}
	}
	
	private GameObject coverByCard(GameObject card) {
		// Returns the first direct child named kCardCoverName, or null when there is none.
		foreach (Transform child in card.transform) {
			if (child.gameObject.name == GameConstants.kCardCoverName) return child.gameObject;
		}
		return null;
	}
	
	private void recalculateCardPositions() {
		GameObject card; 
		Vector3 position;
		tk2dSprite cover;
		Color hideColor = new Color(0, 0, 0, 0.5f);
		
		// Puts the saved character at x 0, with the other cards one unit apart.
		_xPosition = -GameFacade.globalValues.selectedCharacter * 1.0f;
		
		for (int i = 0; i < _cards.Count; i++) {
			card = _cards[i];
			position = card.transform.position;
			
			position.x = _xPosition + i * 1.0f;
			// The selected card sits nearer, at z 2.6; the others sit at 3.0.
			position.z = GameFacade.globalValues.selectedCharacter == i ? 2.6f : 3.0f;
			
			float cardOffset = (GameFacade.globalValues.selectedCharacter - i)/1.0f;
			// The offset is clamped to ±1, so cards more than one step away share the same turn.
			// With character 2 selected, cards 0 and 1 both get 360 - 60 = 300 degrees and card 3
			// gets 420.
			cardOffset = Mathf.Clamp(cardOffset, -1f, 1f);
			
			GameObjectUtils.setChildRotate(card.transform, new Vector3(0, 360-60*cardOffset, 0));
			card.transform.position = position;
			GameObjectUtils.setRotate(GameObjectUtils.childByName(card, GameConstants.lblTime), new Vector3(0, 360-60*cardOffset, 323));
			
			cover = GameObjectUtils.childByName(card, "cover").GetComponent<tk2dSprite>();
			// Non-selected cards are darkened by a half-transparent black cover.
			cover.color = GameFacade.globalValues.selectedCharacter != i ? hideColor : Color.clear;
			
			position = cover.transform.localPosition;
			cover.transform.localPosition = position;
		}
	}
	
	private void verifClickOnCard() {
		GameObject card;
		RaycastHit hitInfo;
		Ray ray; 
		
		for (int i = 0; i < _cards.Count; i++) {
			card = _cards[i];
			// Casts from the position where the touch started, not where it ended.
			ray = _mainCamera.ScreenPointToRay(_touchPosition);
			
			if (!card.collider.Raycast(ray, out hitInfo, 100000000)) continue;
			
			// The first card hit becomes the target, and any swipe impulse is cancelled.
			_impulse = 0;
			
			_selectedIndex = i;
			
			// True when the target lies at a lower index than the selected character.
			// handleMoveToTargetIndex then rounds the position up so that it does not stop one
			// card early.
			_isLeftFindIndex = GameFacade.globalValues.selectedCharacter - _selectedIndex > 0;
			
			_isSwiped = false;
			
			verifDoubleClickOnCard(i);
			
			break;
		}
	}
	
	private void verifDoubleClickOnCard(int i) {
		float deltaClickTime = Time.time - _lastTouchTime;
		
		// A second tap on the same card within 0.5 s selects that card and starts the game.
		if (deltaClickTime < 0.5f && _lastTouchIndex == i) {
			GameFacade.globalValues.selectedCharacter = i;
			
			onPlayClick();
		}
		// Recorded after every tap, so the next tap is compared with this one.
		_lastTouchTime = Time.time;
		_lastTouchIndex = i;
	}
	
	private bool isTouchedNow { 
		get {
			var count = countTouch();
			Vector3 playerTouch;
			for (int i = 0; i < count; i++) {
				playerTouch = touchPositionByIndex(i);
				
				// Only touches inside _touchZone count.
				if (_touchZone.Contains(playerTouch)) return true;
			}
			
			return false;
		}
	}
	
	private UnityEngine.Vector2 touchPosition {
		get {
			int countTouch = this.countTouch();
			Vector3 playerTouch;
			for (int i = 0; i < countTouch; i++) {
				playerTouch = touchPositionByIndex(i);
				
				// Returns the first touch inside the zone, or zero when there is none.
				if (_touchZone.Contains(playerTouch)) return playerTouch;
			}
			
			return Vector3.zero;
		}
	}
	
	private void handleTouch() {
		bool isTouchedNow = this.isTouchedNow;
		
		// Distances run from the touch's start point to last frame's point: more than 50 px is a
		// drag and more than 100 px a swipe.
		bool isMovingNow = _isTouched && Math.Abs(_touchPosition.x - _lastTouchPosition.x) > 50;
		bool isSwiping = _isTouched && Math.Abs(_touchPosition.x - _lastTouchPosition.x) > 100;
		
		// The start point is captured only on the first touched frame.
		if (isTouchedNow && !_isTouched) _touchPosition = touchPosition;
		
		// A release after moving 50 px or less counts as a tap.
		if (!isTouchedNow && _isTouched && !isMovingNow) verifClickOnCard();
		
		// Once a swipe has slowed below impulse 1 with no target, a target is picked from the
		// position. At _xPosition -1.3, FloorToInt gives -2, so the target is card 2. If that card
		// is already the selected character, the target is moved by MathUtil.sign of the impulse
		// and then clamped to a valid card.
		if (!isMovingNow && Math.Abs(_impulse) < 1f && _selectedIndex == -1 && _isSwiped) { 
			_isSwiped = false;
			
			_selectedIndex = Mathf.Abs(Mathf.FloorToInt(_xPosition));
		
			_isLeftFindIndex = GameFacade.globalValues.selectedCharacter == _selectedIndex;
		
			_selectedIndex -= (GameFacade.globalValues.selectedCharacter == _selectedIndex) ? MathUtil.sign(_impulse) : 0;
			
			_selectedIndex = Mathf.Clamp(_selectedIndex, 0, _cards.Count - 1);
		}
		
		if (isMovingNow && !isSwiping) {
			_isSwiped = true; 
	
			// The drag distance times 0.001 becomes the impulse, clamped to _maxImpulse and raised
			// to at least 0.5 times MathUtil.sign of itself. An 80 px drag gives 0.08, which is
			// raised to that minimum. Dragging left gives a negative impulse, which moves toward
			// higher indexes.
			_impulse = Mathf.Clamp((_lastTouchPosition.x - _touchPosition.x) * 0.001f, -_maxImpulse, _maxImpulse);
			_impulse = Math.Abs(_impulse) < 0.5 ? 0.5f*MathUtil.sign(_impulse) : _impulse;
		}
		if (isSwiping) {
			_isSwiped = true;
			
			// Past 100 px, the drag is added to the existing impulse each frame instead of
			// replacing it.
			_impulse = Mathf.Clamp(_impulse + (_lastTouchPosition.x - _touchPosition.x) * 0.001f, -_maxImpulse, _maxImpulse);
			_impulse = Math.Abs(_impulse) < 0.5 ? 0.5f*MathUtil.sign(_impulse) : _impulse;
		}
		
		_isTouched = isTouchedNow;
		
		// Zero when nothing is inside the zone.
		_lastTouchPosition = this.touchPosition;
	}
	
	protected override void onUpdate() {
		// handleMoveToTargetIndex overrides the impulse set by handleTouch whenever a target
		// exists, and handleSwipe then applies it.
		handleTouch();
		handleMoveToTargetIndex();
		
		handleSwipe();
	}
	
	protected override bool isHidedObject(GameObject hidedObject) {
		// Only objects tagged with kBackgroundTag are reported as not hidden.
		return hidedObject.tag != GameConstants.kBackgroundTag;
	}
	
	private void handleMoveToTargetIndex() {
		if (_selectedIndex == -1)  return;
		
		// Approaching target 1 from card 3, |x| 1.4 rounds up to 2, so the move continues until
		// |x| reaches 1; rounding down would already report 1 at |x| 1.9.
		int currentIndex = _isLeftFindIndex ? Mathf.CeilToInt(Mathf.Abs(_xPosition)) : Mathf.FloorToInt(Mathf.Abs(_xPosition));
		
		// A positive impulse raises _xPosition toward 0, that is, toward lower indexes.
		// MathUtil.sign of current - target picks the direction, at a fixed speed of 5.
		_impulse = _selectedIndex == currentIndex ? 0 : MathUtil.sign(currentIndex - _selectedIndex) * 5f;
		
		if (_impulse == 0) {
			_selectedIndex = -1;
			// On arrival the position snaps to the character stored by handleSwipe.
			_xPosition = -GameFacade.globalValues.selectedCharacter * 1.0f;
			
			_impulse = 0;
		}
	}
	
	private void handleSwipe() {
		// The impulse shrinks by 1% each frame in the editor and by 5% elsewhere.
		_impulse *= Application.isEditor ? 0.99f : 0.95f;
			
		_xPosition += _impulse * Time.deltaTime;
		// Keeps the first card from moving right of x 0 and the last card from moving left of it.
		_xPosition = Mathf.Clamp(_xPosition, -_cards.Count + 1, 0);
		
		GameObject card;
		Vector3 position;
		tk2dSprite cover;
		float xPos = Math.Abs(_xPosition);
		float unclampedOffset; 
		
		float charactersOffset;
		
		int selectedIndex = GameFacade.globalValues.selectedCharacter;
		
		for (int i = 0; i < _cards.Count; i++) {
			card = _cards[i];
			position = card.transform.position;
			
			unclampedOffset = xPos - i*1.0f;
			// Offset of card i from the front is |x| - i, clamped to ±1. At _xPosition -2.05, card
			// 2 has 0.05 and becomes the selected candidate, while card 1 has 1.05, clamped to 1.
			charactersOffset = Mathf.Clamp(unclampedOffset, -1, 1);
			
			selectedIndex = Math.Abs(charactersOffset) < 0.1f ? i : selectedIndex;
			
			position.x = _xPosition + i * 1.0f;
			// The front card sits at z 2.3 and cards one or more steps away at 3.0.
			position.z = 2.3f + 0.7f * Math.Abs(charactersOffset);
			
			GameObjectUtils.setChildRotate(card.transform, new Vector3(0, 360 - 60 * charactersOffset, 0));
			card.transform.position = position;
			
			float positiveOffset = Math.Max(charactersOffset, 0);
			GameObjectUtils.childByName(card, GameConstants.sprUpperTime).transform.localPosition = new Vector3(0.03f*positiveOffset, -0.03f*positiveOffset, 5.9f - 0.37f * Math.Abs(positiveOffset));
			
			var lblTime = GameObjectUtils.childByName(card, GameConstants.lblTime);
			GameObjectUtils.setRotate(lblTime, new Vector3(0, 360-60*charactersOffset, 323));
			
			float lblTimeOffset = 0.24f;
			
			if (charactersOffset > 0) {
				// Cards on the low-index side use a smaller label shift: -0.19 within two steps
				// and -0.15 beyond.
				lblTimeOffset = unclampedOffset < 2 ? -0.19f : -0.15f;
			}
			
			lblTime.transform.localPosition = new Vector3(0.4f + lblTimeOffset * charactersOffset, 0.85f, 5.7f - 0.5f * Math.Abs(charactersOffset));
			
			cover = GameObjectUtils.childByName(card, "cover").GetComponent<tk2dSprite>();
			// Cover darkness follows distance: alpha 0.8 at one step or more and 0 at the front.
			cover.color = new Color(0, 0, 0, 0.8f * Math.Abs(charactersOffset));
		}
		
		// Nothing more happens until a different card comes within 0.1 of the front.
		if (selectedIndex == GameFacade.globalValues.selectedCharacter) return;
		
		_xPosition = _xPosition - Mathf.Round(_xPosition) < 0.3 ? Mathf.Round(_xPosition) : _xPosition;
		
		// Stores the new choice globally, where onPlayClick and recalculateCardPositions read it,
		// and plays the scroll sound.
		GameFacade.globalValues.selectedCharacter = selectedIndex;
		
		soundController.menuScroll(); 
	}
}
