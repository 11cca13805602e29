/*
 * Runs a swipe mini-game. startMininGame builds the scene objects, draws four directions and plays
 * a timed demo of them on the camera, then listenSwipes turns input on. update must be called each
 * frame; it compares each swipe from SwipeController with the head of _directions, where a match
 * counts and removes it and a mismatch or the six-second timeout ends the game through
 * incorrectSwipe. endMiniGame zooms back and later calls onMiniGameEnded, which restores music,
 * the player model and the HUD, and refills lives only when all four swipes matched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiniGameController : IDealloc {
	/// <summary>
	/// Expected directions in order; index 0 is the next swipe to match. Filled with four entries
	/// by generateRandomDirections and consumed in update.
	/// </summary>
	private List<Vector2> _directions;
	private bool _isStarted;
	/// <summary>
	/// Gate for update: set only by listenSwipes after the demo, cleared on a wrong swipe and at
	/// the end.
	/// </summary>
	private bool _isListenSwipes;
	private SwipeController _swipeController;
	/// <summary>
	/// Matched swipes so far; a value of 4 is a win in onMiniGameEnded.
	/// </summary>
	private int _countAcceptedSwipes;
	private GameObject _lblMiniGameListen;
	private GameObject _wrestlerMiniGame;
	private GameObject _miniGamePanel;
	/// <summary>
	/// Music volume from before the game lowered it, put back in onMiniGameEnded.
	/// </summary>
	private float _musicValue;

	public MiniGameController() {
		_isStarted = false;
		_isListenSwipes = false;
		_directions = new List<Vector2>();
		// Whole screen as the touch zone, with 20 as the movement a touch must exceed to count as
		// a swipe.
		_swipeController = new SwipeController (GameFacade.instance.camera.camera, new Rect(0, 0, Screen.width, Screen.height), 20.0f);
		_countAcceptedSwipes = 0;
		_lblMiniGameListen = null;
		_wrestlerMiniGame = null;
		_miniGamePanel = null;
	}

	public void dealloc() {
		_miniGamePanel = null;
		_wrestlerMiniGame = null;
		_swipeController.dealloc();
		_swipeController = null;
		_directions = null;
	}

	public void onPlayArrowSound() {
		playSound("minigame_arrow");
	}

	/// <summary>
	/// Start and end points mirror each other about (0.35, -0.06): x moves by 0.17 per unit of x
	/// and y by 0.13 per unit of y with the sign flipped, matching "Down" for y = 1. E.g. (1,0)
	/// starts at x 0.18 and ends at 0.52; (0,1) starts at y 0.07 and ends at -0.19.
	/// </summary>
	private Vector3 startPositionByDirection(Vector2 direction) {
		Vector3 position = new Vector3 (0.35f, -0.06f, -9.1f);
		position.x -= (0.52f - position.x) * direction.x;
		position.y -= -(0.07f - position.y) * direction.y;
		return position;
	}
	
	private Vector3 endPositionByDirection(Vector2 direction) {
		Vector3 position = new Vector3 (0.35f, -0.06f, -9.1f);
		position.x += (0.52f - position.x) * direction.x;
		position.y += -(0.07f - position.y) * direction.y;
		return position;
	}
	
	private float angleByDirection(Vector2 direction, bool isInvert = true) {
		int value = -90 * Math.Sign(direction.x);
		return direction.y == -1 ? 180 : value;
	}
	
	private Action showArrowActionByDirection(Vector2 direction, GameObject miniGameHand) {
		GameObject arrow = GameFacade.instance.factory.createPrefab("miniGame/miniGameArrow");
		SpriteUtils.setAlpha(arrow, 0);
		
		// Right gives -90, left gives 90, y = 1 overrides to 180 and y = -1 keeps 0 because the
		// sign of x is 0.
		int value = -90 * Math.Sign(direction.x);
		value = direction.y == 1 ? 180 : value;
		arrow.transform.eulerAngles = new Vector3 (0.0f, 0.0f, value);
		
		// One demo step: snap the hand to the start, fade hand and arrow in together, play the
		// arrow sound, slide the hand for 0.1 s, fade both out and destroy the arrow. The hand is
		// shared by all four steps.
		return new Sequence (
			new TargetAction(new MoveAction(0, startPositionByDirection(direction)), miniGameHand),
			new Spawn(new TargetAction(new FadeIn(0.2f, 1), arrow), new TargetAction(new FadeIn(0.2f, 1), miniGameHand)),
			new SendMessageAction(this, "onPlayArrowSound"), 
			new TargetAction(new MoveAction(0.1f, endPositionByDirection(direction)), miniGameHand),
			new Spawn(new TargetAction(new FadeOut(0.2f), arrow), new TargetAction(new FadeOut(0.2f), miniGameHand)),
			new DestroyObjectAction(arrow)			
		);
	}

	public void startMininGame() {
		Resources.UnloadUnusedAssets();
		_isStarted = true;
		_isListenSwipes = false;
		
		// Effects camera is raised above the HUD camera for the game and lowered below it in
		// onMiniGameEnded.
		GameFacade.instance.view.camEffects.camera.depth = GameFacade.instance.view.camHud.camera.depth + 1;
		
		// Volume is saved and lowered to 0.2 only when music is on; with music at 0 both this and
		// the restore in onMiniGameEnded are skipped.
		if (GameFacade.soundController.musicVolume > 0) {
			this._musicValue = GameFacade.soundController.musicVolume;
			GameFacade.soundController.musicVolume = 0.2f;
		}
		
		playSound("minigame_start");
		
		// The usual player model is hidden and replaced by a mini-game wrestler placed at the same
		// parent's origin, turned 270 degrees on x and given the player texture.
		GameObjectUtils.setActive(GameFacade.instance.player.animationUnit, false);
		
		_wrestlerMiniGame = GameFacade.instance.factory.createPrefab("miniGame/wrestlerMiniGame");
		_wrestlerMiniGame.transform.parent = GameFacade.instance.player.animationUnit.transform.parent;
		_wrestlerMiniGame.transform.localPosition = Vector3.zero;
		_wrestlerMiniGame.transform.localEulerAngles = new Vector3 (270.0f, 0.0f, 0.0f);
		GameObjectUtils.setTextureForMaterialContainsName(_wrestlerMiniGame, GameFacade.instance.factory.playerTexture, "AtlasWrestlerMiniGame");
								
		GameFacade.instance.view.cameraFollower.forceFollowY = 0.06f;
		generateRandomDirections();
		
		GameObject miniGameHand = GameFacade.instance.factory.createPrefab("miniGame/miniGameHand");		
		SpriteUtils.setAlpha(miniGameHand, 0);
		
		GameObject lblMiniGameStart = GameFacade.instance.factory.createPrefab("miniGame/lblMiniGameStart");		
		// The original position is kept before z is changed, and the label later moves back to it
		// in miniGameActions.
		Vector3 position = lblMiniGameStart.transform.position;
		GameObjectUtils.setZPosition(lblMiniGameStart, -10);
		
		_lblMiniGameListen = GameFacade.instance.factory.createPrefab("miniGame/lblMiniGameListen");
		GameObjectUtils.setAlpha(_lblMiniGameListen, 0);
		
		_miniGamePanel = GameFacade.instance.factory.createPrefab("miniGame/miniGamePanel");
		_miniGamePanel.transform.parent = GameFacade.instance.view.camHud.transform;
		_miniGamePanel.transform.localPosition = new Vector3(0, 0, 1);
		GameObjectUtils.setXScale(_miniGamePanel, GameFactory.miniGamePanelXScale);
		
		// Run together once the demo ends: a camera flash, the panel fading out and the listen
		// label fading in.
		Action[] startActions = new Action [] {
			new CameraFlashAction(0.3f, 1),	
			new TargetAction(new FadeOut(0.5f), _miniGamePanel),
			new TargetAction(new FadeIn(0.5f, 1), _lblMiniGameListen)
		};
						
		// Whole timeline runs on the camera target: zoom, label move, a 1 s pause, four demo steps
		// in _directions order, cleanup, then listening and a 6 s timeout. endMiniGame stops the
		// camera's actions, which cancels the pending incorrectSwipe.
		Action[] miniGameActions = new Action[] {
			new CameraZoomAction(0.5f, GameFacade.instance.view.cameraFollower, GameConstants.kMiniGameCameraOrthographicSize),
			new TargetAction(new MoveAction(0.5f, position), lblMiniGameStart),
			new TimeAction(1),
			showArrowActionByDirection(_directions[0], miniGameHand),
			showArrowActionByDirection(_directions[1], miniGameHand),
			showArrowActionByDirection(_directions[2], miniGameHand),
			showArrowActionByDirection(_directions[3], miniGameHand),
			new DestroyObjectAction(miniGameHand),
			new TargetAction(new FadeOut(0.5f), lblMiniGameStart),
			new DestroyObjectAction(lblMiniGameStart),
			new Spawn(startActions),
			new SendMessageAction(this, "listenSwipes"),
			new TimeAction(6.0f),
			new SendMessageAction(this, "incorrectSwipe")
		};
		
		GameObjectUtils.setAlpha(_miniGamePanel, 0);
		// The panel fade runs on the panel itself, so stopping the camera's actions does not cut
		// it.
		actionController.runAction(new FadeIn(0.5f, 1), _miniGamePanel);
		actionController.runAction(new Sequence(miniGameActions), GameFacade.instance.camera);
	}

	public void onMiniGameEnded() {
		Resources.UnloadUnusedAssets();
		GameFacade.instance.view.camEffects.camera.depth = GameFacade.instance.view.camHud.camera.depth - 1;
		
		if (GameFacade.soundController.musicVolume > 0) {
			GameFacade.soundController.musicVolume = this._musicValue;
		}	

		GameObjectUtils.setActive(GameFacade.instance.player.animationUnit, true);
		UnityEngine.Object.Destroy(_wrestlerMiniGame);
		_wrestlerMiniGame = null;

		GameFacade.instance.view.cameraFollower.forceFollowY = 0;
		// Stops the label's running fade before the object is destroyed.
		actionController.stopAllActionsFromTarget(_lblMiniGameListen);
		
		UnityEngine.Object.Destroy(_lblMiniGameListen);
		_lblMiniGameListen = null;
		
		// Lives rise to the maximum only on a full win; otherwise value is 0 and Math.Max keeps
		// the current lives. E.g. lives 2 and max 5: win gives 5, loss keeps 2.
		int value = (_countAcceptedSwipes == 4) ? GameFacade.instance.model.playerMaxLives : 0;
		GameFacade.instance.player.lives = Math.Max(GameFacade.instance.player.lives, value);
		GameFacade.instance.updateLifeBar();
		
		// Fires only when all four swipes matched.
		if (_countAcceptedSwipes == 4) {
			GameFacade.instance.achivementsController.fireSuccessefulMiniGame();
		}
		
		_isListenSwipes = false;
		_isStarted = false;
	}

	public void listenSwipes() {
		// After a 1 s wait the label drifts 5 units along z while fading out over 1 s.
		Vector3 position = _lblMiniGameListen.transform.position;
		position.z += 5;
		
		Action[] actions = new Action [] {
			new MoveAction(1, position),
			new FadeOut(1)
		};
		
		Action[] miniGameActions = new Action[] {
			new TimeAction(1),
			new Spawn(actions)
		};
		
		actionController.runAction(new Sequence(miniGameActions), _lblMiniGameListen);
		// reset makes the next touched frame the new start point, so movement made before
		// listening is not counted.
		_swipeController.reset();
		_isListenSwipes = true;
	}

	public bool isStarted {
		get { return _isStarted; }
	}

	public void update() {
		if (!_isListenSwipes || 0 == _directions.Count) {
			return;
		}

		_swipeController.update();
		// isSwiped holds for a single frame per touch, so each gesture is judged once.
		if (!_swipeController.isSwiped) {
			return;
		}

		Vector2 direction = _swipeController.swipeDirection;
		playSound("minigame_swipe");
		
		// A match plays the wrestler's swipe animation and spawns effects; a mismatch ends the
		// game at once.
		if ((direction.x == _directions[0].x) && (direction.y == _directions[0].y)){			
			_wrestlerMiniGame.animation.Play(swipeAnimationByDirection(direction));
			correctSwipe();
		}
		else {
			GameFacade.instance.achivementsController.fireUnsuccessfulMiniGame(direction);
			incorrectSwipe();
		}

		// The head is removed either way; after a mismatch _isListenSwipes is false, so the win
		// branch below is skipped even when the list becomes empty.
		_directions.RemoveAt(0);
		if (_isListenSwipes && 0 == _directions.Count) {
			playSound("minigame_win");
			endMiniGame();
		}
	}

	/// <summary>
	/// Spawns one flash within 0.32 of the player's x and at y 5.37 to 6.0, randomly mirrored and
	/// coloured from five colours, destroyed after up to 0.3 s.
	/// </summary>
	private void createFlash() {
		GameObject flash = GameFacade.instance.factory.createPrefab("effects/flashLightPrefab");
		Vector3 flashPosition = flash.transform.position;		
		flashPosition.x = GameFacade.instance.player.position.x + MathUtil.random(-0.32f, 0.32f);
		flashPosition.y = MathUtil.random(5.37f, 6.0f);			
		flash.transform.position = flashPosition;
		GameObjectUtils.setXScale(flash, MathUtil.randomSign);
		
		Color[] colors = new Color [] {Color.blue, Color.white, Color.yellow, Color.green, Color.red};			
		SpriteUtils.setColor(flash, (Color)ArrayUtils.rndObjectInArray(colors));
		
		Action[] actions = new Action [] {
			new TimeAction(MathUtil.random(0, 0.3f)),				
			new DestroyObjectAction(flash)
		};
		
		GameFacade.instance.actionController.runAction(new Sequence(actions), flash);
	}
	
	/// <summary>
	/// Restores the attack buttons, stops the running timelines on both cameras, then zooms back
	/// and calls onMiniGameEnded about 2 s later; the panel is destroyed right away.
	/// </summary>
	private void endMiniGame() {
		GameObjectUtils.setActiveRecursevly(GameFacade.instance.view.attackPanelController.attackButtons, true);
		GameObjectUtils.setActive(GameFacade.instance.view.attackPanelController.switchAttackButton, true);
		
		actionController.stopAllActionsFromTarget(GameFacade.instance.camera);
		actionController.stopAllActionsFromTarget(GameFacade.instance.view.camHud);
		
		Action[] miniGameActions = new Action[] {			
			new TimeAction(1),
			new CameraZoomAction(0.5f, GameFacade.instance.view.cameraFollower, GameConstants.kMinCameraOrthographicSize),
			new TimeAction(0.5f),
			new SendMessageAction(this, "onMiniGameEnded")
		};
		
		actionController.runAction(new Sequence(miniGameActions), GameFacade.instance.camera);
		actionController.stopAllActionsFromTarget(_miniGamePanel);
		UnityEngine.Object.Destroy(_miniGamePanel);
		_miniGamePanel = null;
	}

	/// <summary>
	/// x = -1 gives Left and any other nonzero x gives Right; otherwise y = -1 gives Up and any
	/// other y gives Down.
	/// </summary>
	private string swipeAnimationByDirection(Vector2 direction) {
		string actionName = "Up";
		if (direction.x != 0) {
			actionName = (direction.x == -1) ? "Left" : "Right";
		}
		else {
			actionName = (direction.y == -1) ? "Up" : "Down";
		}
		
		return "Swipe" + actionName;
	}

	private void correctSwipe() {
		_countAcceptedSwipes ++;		
		float offset = 1.7f;
		
		// Places stars on a ring of radius 1.7 around the player at 0.5, 1.0 … 6.0 radians; 3.0,
		// close to straight down since y uses cosine, is skipped, leaving 11 stars.
		for (float i = 0.5f; i < 2.0f * Math.PI; i += 0.5f) {
			if (Math.Abs(3 - i) <= 0.1f) {
				continue;
			}
			
			GameObject star = GameFacade.instance.factory.createPrefab("miniGame/miniGameStar");
			star.transform.parent = GameFacade.instance.player.transform;
			
			Vector3 position = Vector3.zero;
			position.x = Mathf.Sin(i) * offset;
			position.y = Mathf.Cos(i) * offset;
			star.transform.localPosition = position;
		}
		
		for (int i = 0; i < 5; i++) {
			createFlash();
		}
	}

	/// <summary>
	/// Called from update on a wrong swipe and by name from the timeline timeout; listening is
	/// cleared first so update does not also run the win path.
	/// </summary>
	public void incorrectSwipe() {
		_isListenSwipes = false;	
		playSound("minigame_fail");
		
		endMiniGame();
	}

	/// <summary>
	/// Four draws from a list of the four axis directions through
	/// ListUtils.deleteRandomObjectFromList; the accepted count is reset together with the list.
	/// </summary>
	private void generateRandomDirections() {
		List<Vector2> directions = new List<Vector2>();
		directions.Add(new Vector2(-1, 0));
		directions.Add(new Vector2(0, -1));
		directions.Add(new Vector2(1, 0));
		directions.Add(new Vector2(0, 1));
		
		_directions.Clear();
		_directions.Add((Vector2)ListUtils.deleteRandomObjectFromList(directions));
		_directions.Add((Vector2)ListUtils.deleteRandomObjectFromList(directions));
		_directions.Add((Vector2)ListUtils.deleteRandomObjectFromList(directions));
		_directions.Add((Vector2)ListUtils.deleteRandomObjectFromList(directions));	
		_countAcceptedSwipes = 0;
	}
	
	private void playSound(string name) {
		// Names go under "minigame/", and playGameSound adds "game/" in front of that.
		GameFacade.soundController.playGameSound("minigame/" + name);
	}

	private ActionController actionController {
		get { return GameFacade.instance.actionController; }
	}
}
