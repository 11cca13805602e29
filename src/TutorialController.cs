/*
 * Runs one-shot tutorial overlays, at most one at a time, tracked by _showedTutorial and
 * _tutorialPrefab. Showing an overlay pauses the action controller and all units and stores a
 * PlayerPrefs key named after the tutorial, so it never shows again; hiding unpauses them. Game
 * events such as attack taps, zombie taps and zombie deaths, together with the per-frame update,
 * decide when each overlay appears or closes. Skipping stores a key that turns tutorials off on
 * later runs.
 */
using System;
using UnityEngine;

public class TutorialController: IDealloc
{
	public bool isUsedTutorial { get { return _isUsedTutorial; } }
	
	public bool isPaused { 
		get { return _isPaused; } 
		// Setting the same value is a no-op, so the unit pause calls run only on a real change.
		set{
			if(_isPaused == value){
				return;
			}
			_isPaused = value;
			GameFacade.instance.actionController.isPaused = value;
			if(_isPaused){
				GameFacade.instance.unitController.pauseAllUnits();
			}
			else{
				GameFacade.instance.unitController.unpauseAllUnits();
			}
		} 
	}
	
	private bool _isUsedTutorial; 
	private bool _isPaused;
	private GameObject _tutorialPrefab;
	private Tutorials _showedTutorial;

	public TutorialController(){
		_showedTutorial = Tutorials.none;
		_tutorialPrefab = null;
		// Tutorials stay active only until skip stores the "isUsedTutorial" key.
		_isUsedTutorial = !PlayerPrefs.HasKey("isUsedTutorial");
		_isPaused = false;
		// When GameConstants.ENABLE_TUTORIAL is false, tutorials are off whatever the stored key
		// says.
		_isUsedTutorial = GameConstants.ENABLE_TUTORIAL ? _isUsedTutorial : false;
	}
	
	public void dealloc(){
		_tutorialPrefab = null;
	}
	
	public bool isAlreadyShowedTutorial(Tutorials tutorial)
	{
		return PlayerPrefs.HasKey(tutorial.ToString());
	}
	
	public void skip()
	{
		// Read before hiding, because hideTutorial resets _showedTutorial to none; skipping
		// tutorial9 then still runs startCombo, as dismissing it in update does.
		var isShowFirstComboTutorial = _showedTutorial == Tutorials.tutorial9;
		hideTutorial(_showedTutorial);
		_isUsedTutorial = false;
		PlayerPrefs.SetInt("isUsedTutorial", 1);
		PlayerPrefs.Save();
		if(isShowFirstComboTutorial){
			startCombo();
		}
	}

	private bool isShowedTutorial { get { return (Tutorials.none != _showedTutorial); } }
	private bool isEnabledFirstAttack { get { return _isUsedTutorial && (!PlayerPrefs.HasKey(Tutorials.tutorial2.ToString())); } }
	private bool isEnabledFourUnitsAttack { get { return _isUsedTutorial && (!PlayerPrefs.HasKey(Tutorials.tutorial6.ToString())); } }
	private bool isEnabledRopeAttack { get { return _isUsedTutorial && (!PlayerPrefs.HasKey(Tutorials.tutorial5.ToString())); } }

	private bool showTutorial(Tutorials tutorial){
		var tutorialStr = tutorial.ToString();
		// Returns false without showing anything when this tutorial was seen before or tutorials
		// are off; callers use the result to decide whether to place arrows.
		if(PlayerPrefs.HasKey(tutorialStr) || !_isUsedTutorial){
			return false;
		}
		// The default argument none matches any tutorial, so whatever overlay is up is hidden
		// first.
		hideTutorial();
		isPaused = true;
		_showedTutorial = tutorial;
		_tutorialPrefab = GameFacade.instance.factory.createPrefab("tutorial/" + tutorialStr);
		var btnSkipTutorial = GameObjectUtils.recursiveChildByName(_tutorialPrefab, "btnSkipTutorial", true);
		if(null != btnSkipTutorial){
			btnSkipTutorial.GetComponent<tk2dButton>().targetObject = GameFacade.instance.gameController.gameObject;
			btnSkipTutorial.GetComponent<tk2dButton>().viewCamera = GameFacade.instance.view.camHud.camera;
		}
		// The key is stored as soon as the overlay appears, so a dismissed or skipped tutorial is
		// never shown again.
		PlayerPrefs.SetString(tutorialStr, tutorialStr);
		PlayerPrefs.Save();
		// Under slowed time the overlay appears at once without a fade, and the action controller
		// is switched back on while the units stay paused.
		if(Time.timeScale < 1.0f){
			GameFacade.instance.actionController.isPaused = false;
			return true;
		}
		GameObjectUtils.setAlpha(_tutorialPrefab, 0.0f);
		var actions = new Action[]{
         new FadeIn(1.0f, 1.0f)
         ,
         };
		// runNonPausedAction lets the fade play even though the action controller was just paused.
		GameFacade.instance.actionController.runNonPausedAction(new Sequence(actions), _tutorialPrefab);
		return true;
	}
	
	private void hideTutorial(Tutorials tutorial = Tutorials.none){
		if(null == _tutorialPrefab){
			return;
		}
		// A named tutorial is hidden only if it is the one on screen.
		if(Tutorials.none != tutorial){
			if(_showedTutorial != tutorial){
				return;
			}
		}
		_showedTutorial = Tutorials.none;
		isPaused = false;
		
		// Under slowed time the overlay is destroyed at once; otherwise it fades out and then
		// destroys itself through an action sequence.
		if(Time.timeScale < 1.0f){
			GameFacade.instance.stopAllActionsFromTarget(_tutorialPrefab);
			UnityEngine.Object.Destroy(_tutorialPrefab);
			_tutorialPrefab = null;
			return;
		}
		
		var actions = new Action[]{
         new FadeOut(1.0f)
        ,new DestroyObjectAction(_tutorialPrefab)
         ,
         };
		GameFacade.instance.actionController.runNonPausedAction(new Sequence(actions), _tutorialPrefab);
		// The reference is dropped at once, so a following showTutorial cannot touch the object
		// that is still fading.
		_tutorialPrefab = null;
	}
	
	private void handleMiniGameText(){
		if(_showedTutorial != Tutorials.tutorial10){
			return;
		}
		GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(_tutorialPrefab, "TextMesh", false), GameConstants.kTutorialMiniGameText);
	}
	
	private bool verifOnZombiesNearPlayer(int countUnits)
	{
		// counter starts at 1 and is compared before it increments, so true comes on the
		// countUnits-th qualifying unit: with 4, the checks read 1, 2, 3, 4. Only units other than
		// the player, inside the ring and within 1.0 of the player count.
		var counter = 1;
		var units = GameFacade.instance.model.units;
		var player = GameFacade.instance.player;
		foreach(var unit in units){
			if((unit == player) || unit.isOutOfRing || Vector3.Distance(unit.position, player.position) > 1.0f){
				continue;
			}
      if(counter++ >= countUnits){
				return true;
      }
		}
		return false;
	}
	
	private bool verifOnPlayerNearRopes(){
		var playerPosition = GameFacade.instance.player.position;
		var ringBorders = GameFacade.instance.ringBordersByUnitPosition(GameFacade.instance.player.position);
		// Compares the player's distance from the centre with the left border at the player's
		// depth: a border at -1.2 and a player at 0.9 give 0.3, under 0.4. At least one nearby
		// unit is also required.
		return (System.Math.Abs(System.Math.Abs(playerPosition.x) - System.Math.Abs(ringBorders.x)) < 0.4f) && verifOnZombiesNearPlayer(1);
	}

  private void startCombo()
  {
    // Fires each of the player's ComboAttacks with a null target.
    foreach(var attack in GameFacade.instance.player.attacks){
        if(!(attack is ComboAttack)){
            continue;
        }
				attack.respawnTime = attack.respawnTime;
        attack.attack(null);
    }
  }
	
  private void placeArrowAbove(GameObject gameObject, float offsetK = 0.3f, string arrowName = "arrow"){
  	var arrow = GameObjectUtils.recursiveChildByName(_tutorialPrefab, arrowName, false);
    var camera = GameFacade.instance.camera.camera;
    var arrowPosition = camera.WorldToScreenPoint(gameObject.transform.position); 
    // The offset is a fraction of screen height, so 0.3 on a 640-pixel screen lifts the arrow 192
    // pixels. The screen point keeps its depth, so the arrow stays at the same distance from the
    // camera.
    arrowPosition.y += Screen.height * offsetK;
    arrowPosition = camera.ScreenToWorldPoint(arrowPosition);
    arrow.transform.position = arrowPosition;
  }
	
	private void placeArrowLeft(GameObject gameObject, float offsetXK = 0.3f, float offsetYK = 0.3f, string arrowName = "arrow"){
		var arrow = GameObjectUtils.recursiveChildByName(_tutorialPrefab, arrowName, false);
		var camera = GameFacade.instance.camera.camera;
		var arrowPosition = camera.WorldToScreenPoint(gameObject.transform.position); 
		// Both offsets scale by screen height, and the arrow's Y scale takes MathUtil.sign of
		// offsetXK, which flips it for a negative offset.
		arrowPosition.x += Screen.height * offsetXK;
		arrowPosition.y += Screen.height * offsetYK;
		arrowPosition = camera.ScreenToWorldPoint(arrowPosition);

		arrow.transform.position = arrowPosition;
		GameObjectUtils.setYScale(arrow, MathUtil.sign(offsetXK));
	}

	public void update()
	{
    // Keeps touch handling and attack panel buttons updating while these tutorials are on screen.
    if(Tutorials.tutorial1 == _showedTutorial || Tutorials.tutorial3 == _showedTutorial){
      GameFacade.instance.touchController.update();
      GameFacade.instance.view.attackPanelController.updateBehavioursForRespawn();
    }
		if(Tutorials.tutorial8 == _showedTutorial){
			GameFacade.instance.touchController.update();
		}
    if(Tutorials.tutorial2 == _showedTutorial){
        GameFacade.instance.view.attackPanelController.updateBehavioursForAttackButtons();
    }
		if(Tutorials.tutorial4 == _showedTutorial){
			GameFacade.instance.view.attackPanelController.updateBehaviour();
		}
		if(Tutorials.tutorial7 == _showedTutorial){
			GameFacade.instance.view.attackPanelController.updateBehaviour();
		}
		if(Tutorials.tutorial6 == _showedTutorial && GameFacade.instance.view.attackPanelController.updateComboAttack()){
			this.placeArrowAbove(GameFacade.instance.view.attackPanelController.attackButtons[4].gameObject, 0.3f, "arrow");
		}
		
		if(!isShowedTutorial && isEnabledFirstAttack && verifOnZombiesNearPlayer(1) && showTutorial(Tutorials.tutorial2)){
            this.placeArrowAbove(GameFacade.instance.view.attackPanelController.attackButtons[0].gameObject, 0.3f, "arrow");
		}
		
		// showTutorial runs before the isBusy check, so tutorial6 can appear even when the arrow
		// is not placed.
		if(!GameConstants.IS_LITE_VERSION && !isShowedTutorial && !isEnabledFirstAttack && isEnabledFourUnitsAttack && verifOnZombiesNearPlayer(4) && 
       showTutorial(Tutorials.tutorial6) && GameFacade.instance.player.isBusy){
			this.placeArrowAbove(GameFacade.instance.view.attackPanelController.switchAttackButton, 0.2f, "arrow");
		}
		
		// Tutorials 5, 9 and 10 close on any touch or click; 10 then tries to start the mini game,
		// and 9 starts the combo.
		if(Tutorials.tutorial5 == _showedTutorial){
			if((Input.touchCount > 0) || Input.GetMouseButtonDown(0)){
				this.hideTutorial(Tutorials.tutorial5);
			}
		}
		if(Tutorials.tutorial10 == _showedTutorial){
			if((Input.touchCount > 0) || Input.GetMouseButtonDown(0)){
				this.hideTutorial(Tutorials.tutorial10);
				GameFacade.instance.tryToStartMiniGame();
			}
		}
		if(Tutorials.tutorial9 == _showedTutorial){
				if((Input.touchCount > 0) || Input.GetMouseButtonDown(0)){
						this.hideTutorial(Tutorials.tutorial9);
            this.startCombo();
				}
		}
		if(!isShowedTutorial && isEnabledRopeAttack &&
           verifOnPlayerNearRopes() && showTutorial(Tutorials.tutorial5)){
      // A player at x 0.8 picks rope button 2 for arrowLeft, and arrowUp goes beside button 3,
      // shifted by -0.2 screen heights and flipped; a negative x picks buttons 0 and 1.
      var ropeButtonIndex = MathUtil.sign(GameFacade.instance.player.position.x) >= 0 ? 2 : 0;
			this.placeArrowAbove(GameFacade.instance.view.attackPanelController.ropeButtons[ropeButtonIndex], 0.2f, "arrowLeft");
			this.placeArrowLeft(GameFacade.instance.view.attackPanelController.ropeButtons[ropeButtonIndex+1],-0.2f * MathUtil.sign(GameFacade.instance.player.position.x), -0.05f, "arrowUp");
		}
	}
	
	public void onGameStarted(){
		showTutorial(Tutorials.tutorial1);
	}
	public void onTapOnRing(){
		this.hideTutorial(Tutorials.tutorial1);
	}
	public void onTapOnSwitchAttack(){
		this.hideTutorial(Tutorials.tutorial4);
	}

	
	public bool onMiniGameStarted(){
		var tutorial = Tutorials.tutorial10;
        // Returns true when the mini game may start now; false means tutorial10 is shown instead,
        // and dismissing it in update calls tryToStartMiniGame.
        if(!_isUsedTutorial || PlayerPrefs.HasKey(tutorial.ToString())){
            return true;
        }
        this.showTutorial(tutorial);
        handleMiniGameText();
        return false;
    }

  public bool onTapOnAttack(BaseAttack attack)
  {
    if(!isEnabledFirstAttack && isEnabledFourUnitsAttack){
      this.showTutorial(Tutorials.tutorial3);
    }
    if(Tutorials.tutorial6 == _showedTutorial)
    {
			if(attack is ComboAttack)
      {
        GameFacade.instance.stopAllActionsFromTarget(GameFacade.instance.player.transform.gameObject);
        ComboAttack.startComboAttack();
				showTutorial(Tutorials.tutorial7);
				return false;
      }
    }
		// At tutorial7, any attack other than ImmediatelyAttack moves on to tutorial8.
		if(Tutorials.tutorial7 == _showedTutorial && !(attack is ImmediatelyAttack))
		{
			showTutorial(Tutorials.tutorial8);
		}
    return true;
  }
	
	public bool onTapOnZombie(){
		if(Tutorials.tutorial8 == _showedTutorial){
			showTutorial(Tutorials.tutorial9);
		}
		// case early touch on zombie
		if(Tutorials.tutorial1 == _showedTutorial){
			// Reports false while tutorial1 is shown; otherwise tutorial3 is closed if it is
			// current, and true is returned.
			return false;
		}
		hideTutorial(Tutorials.tutorial3);
		return true;
	}

	public void onZombieDied()
	{
		// The arrow is placed only when tutorial4 actually appears, which happens at most once.
		if(!showTutorial(Tutorials.tutorial4)){
		  return;
		}
		this.placeArrowAbove(GameFacade.instance.view.attackPanelController.switchAttackButton, 0.25f, "arrow");
	}
	
	public bool assertShowedComboTutorial()
	{
		// Both paths return false.
		if(isAlreadyShowedTutorial(Tutorials.tutorial6)){
			return false;
		}
		this.hideTutorial(Tutorials.tutorial6);
		return false;
	}
}
