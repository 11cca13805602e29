/*
 * Runs one match of the game scene on top of SceneSwitcher. onInitialized builds the model,
 * facade, factory, player and sub-controllers, onStart begins play, and dealloc tears them all
 * down. Every frame, onUpdate and onFixedUpdate pick one mode: tutorial pause, running mini-game,
 * or normal play. Normal play drives units, timers, touch input, the enemy generator and every
 * registered GameObject. Leaving the match goes through gotoScene, which records the match and
 * saves prefs before loading the next scene. Alert answers come back through
 * alertButtonClickedEvent, which reads the pending EtceteraActions value kept in the model.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// onInitialized fetches GameView with GetComponent and uses it without a null check, so the
/// attribute makes sure the component exists.
/// </summary>
[RequireComponent(typeof(GameView))]
public class GameController : SceneSwitcher  
{
	private GameFacade _facade;
	
	private GameModel _model;
	    
    private GameView _view;
	    
    private UnitController _unitController;
	    
    private TouchController _touchController;
	    
    private MiniGameController _miniGameController;
    
    private TutorialController _tutorialController;
    
    private AchivementsController _achivementsController;
    
    private EnemyGeneratorBehaviour _enemyGenerator;
	
    private GameFactory _factory;
	
    /// <summary>
    /// onUpdate sets _isTest once at least two units exist and _frameCount has passed 3.
    /// _frameCount only advances while that check is still pending.
    /// </summary>
    private bool _isTest = false;
	
    private int _frameCount = 0;

    public override void onInitialized()
    {
        base.onInitialized();
		
		// The FPS display is added only when the debug GUI is on, none exists in the scene yet,
		// and the facade flag allows it, so reloads do not stack copies.
		if (GameConstants.SHOW_DEBUG_GUI &&
			null == FindObjectOfType(typeof(FPSDisplayScript)) &&
			GameFacade.isAddFPSDisplayScript)
		{
			gameObject.AddComponent(typeof (FPSDisplayScript));
		}
		
        // A second call throws, because _model is non-null. dealloc sets _model back to null, so
        // the guard only blocks re-initialization of a live controller.
        if (null != _model)
        {
            throw new System.Exception("GameController already initialized");
        }
		
        _model = new GameModel();
        _view = GetComponent<GameView>();

        _facade = new GameFacade(this);
		
        GameFacade.globalValues.loadPlayerPrefs();
        
        soundController.name = soundController.name;
        _factory = new GameFactory();
		
        _factory.initTestEffects();
        _factory.firstCreatePlayer();
		
        _enemyGenerator = GetComponent<EnemyGeneratorBehaviour>();
		
        GameObjectUtils.setText(_view.lblTimer, string.Empty);
        GameObjectUtils.setText(_view.lblWrestlerName, string.Empty);
        GameObjectUtils.setText(_view.lblCountDiedZombies, string.Empty);
		
        // The camera follows _model.player, which is read here after firstCreatePlayer has run.
        _view.camMain.GetComponent<CameraFollower>().unit = _model.player;
		
        _view.camMain.SetActive(true);
        // The HUD camera stays off until onStart. showObjects skips it, so the base class cannot
        // switch it on early.
        _view.camHud.SetActive(false);
        
		_unitController = new UnitController();
        _touchController = new TouchController(GameFacade.instance.camera.camera);
        
		_miniGameController = new MiniGameController();
		_tutorialController = new TutorialController();
        _achivementsController = new AchivementsController(GameFacade.globalValues.achivements);
        
		GetComponent<GameVariables>().model = _model;
        
        // sub
        GameFacade.alertButtonClicked += alertButtonClickedEvent;
    }
	
    /// <summary>
    /// Activates every object the base class asks to show except the HUD camera, whose activation
    /// is left to onStart.
    /// </summary>
    public override void showObjects(GameObject[] showedObjects)
    {
        foreach (GameObject gameObject in showedObjects)
        {
            if (gameObject == _view.camHud)
            {
                continue;
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Starts play: it refreshes the generator config, builds the ropes, shows the HUD, fills in
    /// the selected wrestler's name and icon, and notifies the tutorial and achievements. With
    /// music enabled, it plays the bell, then the intro, waits 13 seconds, then starts the loop.
    /// This sequence runs through runNonPausedAction rather than runAction.
    /// </summary>
    public override void onStart()
    {
	
        base.onStart();
		
        _enemyGenerator.updateConfig();
		
        _factory.buildRopes();
        _view.camHud.SetActive(true);
        
        
        soundController.stopMusic();

		_view.wrestlerName = GameConstants.kWrestlerNames[GameFacade.globalValues.selectedCharacter];
		_view.wrestlerFullName = GameConstants.kWrestlerFullNames[GameFacade.globalValues.selectedCharacter];
        // Mask sprites are numbered from 1, so selectedCharacter 0 shows "mask_1".
        SpriteUtils.setSpriteByName(_view.sprWrestlerIcon, "mask_" + ( GameFacade.globalValues.selectedCharacter + 1));
        updateLifeBar();
        _view.attackPanelController.reset();
        _tutorialController.onGameStarted();
        
		achivementsController.fireGameStartedAction(GameFacade.globalValues.selectedCharacter);
		
		if (GameConstants.ENABLE_MUSIC)
		{
			PlayMusicAction musicLoopAction = new PlayMusicAction(GameConstants.kGameLoopMusic);
			PlayMusicAction musicIntroAction = new PlayMusicAction(GameConstants.kGameIntroSound);
			PlayGameSoundAction bellSoundAction = new PlayGameSoundAction("startRingBell", 1f);
			Sequence sequence = new Sequence(bellSoundAction, musicIntroAction, new TimeAction(13f), musicLoopAction);
			actionController.runNonPausedAction(sequence, gameObject);
		}
    }
	    
    /// <summary>
    /// Releases the view and sub-controllers and stops any pending plist download. The unit
    /// controller, generator, factory, facade and model are released only when a facade exists. All
    /// references are then cleared, which makes isDealloced true, before the base teardown.
    /// </summary>
    public override void dealloc()
    {
        GameFacade.alertButtonClicked -= alertButtonClickedEvent;
        
        _view.dealloc();
        _view = null;
        
        _touchController.dealloc();
        _touchController = null;
        
        _miniGameController.dealloc();
        _miniGameController = null;
		
        _tutorialController.dealloc();
        _tutorialController = null;
		
        _achivementsController.dealloc();
        _achivementsController = null;
        
        PlistLoader plistLoader = GetComponent<PlistLoader>();
        // breakLoading stops a configuration download that loadPlist may have started.
        if (null != plistLoader)
            plistLoader.breakLoading();
        
        if (null != _facade)
        {
            _unitController.dealloc();
            _enemyGenerator.dealloc();
            _factory.dealloc();
            _facade.dealloc();
            _model.dealloc();
        }
		
        _unitController = null;
        _model = null;
        _factory = null;
        _enemyGenerator = null;
        _facade = null;
		
        base.dealloc();
    }
		
    // properties
	public GameView view
	{
	    get{return _view;}
	}
	    
    public UnitController unitController
	{
	    get{return _unitController;}
	}
	    
    public TouchController touchController
	{
        get{return _touchController;}
    }
    
    public TutorialController tutorialController
	{
        get{return _tutorialController;}
    }
    
    public AchivementsController achivementsController
	{
        get{return _achivementsController;}
    }

    public EnemyGeneratorBehaviour enemyGenerator
	{
        get{return _enemyGenerator;}
    }
	
    public GameModel model
	{
	    get{return _model;}
	}
	
    public GameFactory factory
	{
	    get{return _factory;}
	}
	
	// callbacks
    public void onClearPlayerPrefsClick()
    {
        // Clearing isParsedModel makes the next onLoadPlistComplete take its base-class branch.
        GameFacade.globalValues.isParsedModel = false;
        reloadGame();

        // Cleared after reloadGame, which saves the match and the global values first.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
	
    /// <summary>
    /// The tutorial hears every tap. A miss is counted only while an attack or rope attack is
    /// selected, meaning either index is not -1.
    /// </summary>
    public void onTapOnRing()
    {
        tutorialController.onTapOnRing();
		
        if (player.selectedAttackIndex == -1 &&
			player.selectedRopeAttackIndex == -1)
            return;
        
        achivementsController.fireMissAction();
    }
	    
    /// <summary>
    /// OK opens the full-version store URL. Yes runs the action stored by onQuitClick or
    /// onRetryClick, clearing it first, so a later Yes with nothing pending does nothing. No and
    /// Cancel change nothing, so the stored action stays until the next Yes.
    /// </summary>
    public void alertButtonClickedEvent(string buttonTitle)
    {
		if (buttonTitle == GameConstants.BUTTON_OK)
		{
			Application.OpenURL(GameConstants.kGooglePlayFullversionUrl);
			return;
		}
		
        if (buttonTitle == GameConstants.BUTTON_YES)
        {
            EtceteraActions action = _model.etceteraAction;
            _model.etceteraAction = EtceteraActions.None;
			
            if (action == EtceteraActions.Quit)
            {
                gotoSelectCharacters();
            }
            else if (action == EtceteraActions.Retry)
            {
                reloadGame();
            }
        }
    }
    
    public void onSkipTutorialClick()
    {
        _tutorialController.skip();
    }
	
    /// <summary>
    /// Plays the sound and shows the achievement banner, then closes it in the controller and saves
    /// prefs, so the unlock is stored immediately.
    /// </summary>
    public void closeAchivement(BaseAchivement achivement)
    {
        soundController.playGameSound("achivements_show");
		
        _view.showAchivement(achivement.name, _factory.createPrefab("achivements/achivement"));
		
        _achivementsController.closeAchivement(achivement);
		
        GameFacade.globalValues.savePlayerPrefs();
    }

    /// <summary>
    /// A dead player leaves without confirmation. Otherwise Quit is stored and a Yes/No alert is
    /// shown; alertButtonClickedEvent acts on Yes.
    /// </summary>
    public void onQuitClick()
    {
        if (player.isDied)
        {
            gotoSelectCharacters();
            return;
        }

		_model.etceteraAction = EtceteraActions.Quit;
		GameFacade.showMessage(string.Empty, "Are you sure you want to quit the current game?", GameConstants.BUTTONS_YES_NO);
    }

    public void onRetryClick()
    {
        if (player.isDied)
        {
            reloadGame();
            return;
        }

		_model.etceteraAction = EtceteraActions.Retry;
		GameFacade.showMessage(string.Empty, "Are you sure you want to quit the current game?", GameConstants.BUTTONS_YES_NO);
    }
    
    /// <summary>
    /// Despite its name, this writes the killed-zombie count into lblCountDiedZombies.
    /// </summary>
    public void updateLifeBar()
    {
        GameObjectUtils.setText(_view.lblCountDiedZombies, _model.countDiedZombies.ToString());
    }
    
    public bool registerBehaviour(GameObject gameObject)
    {
        _model.registeredBehaviours.Add(gameObject);
        return true;
    }
    
    public void unregisterBehaviour(GameObject gameObject)
    {
        _model.registeredBehaviours.Remove(gameObject);
    }

    /// <summary>
    /// Ends the match once. The _isPaused check returns on later calls, because this method sets
    /// it. Score is floor(time)*10 plus kills; for example, 75.8 s and 42 kills give 75*10+42 =
    /// 792. All running actions stop before the death sequence starts, so nothing else moves the
    /// camera.
    /// </summary>
    public void gameOver()
    {
		if (_isPaused)
		{
			return;
		}
			
        player.lives = 0;

		updateLifeBar();
		
		saveGame();

        GameFacade.instance.actionController.stopAllActions(true);
        
        _model.totalScore = Mathf.FloorToInt(_model.time) * 10 + _model.countDiedZombies;
		
        GameFacade.instance.view.cameraFollower.forceFollowY = 0.1f;
        
        _view.attackPanelController.hideButtons();

        _isPaused = true;
        
        List<Action> actions = new List<Action>();
        
        GameObject[] bloodParts = GameObjectUtils.recursiveChildsContainsName(view.wrestlerDeathAnimation, GameConstants.kBloodTag, true);
        foreach (GameObject go in bloodParts)
        {
            actions.Add(new TargetAction(new FadeOut(0.5f), go));
        }
        actions.Add(new TargetAction(new FadeOut(0.5f), view.bloodBackground));
        
        GameObject blackScreen = GameFacade.instance.factory.createPrefab("deathScene/blackScreen");
        GameObjectUtils.setAlpha(blackScreen, 0f);
        
        // The steps run in order: zoom to 0.4 over 0.5 s, fade the black screen in and out, start
        // the death animation, drop the black screen, wait 3 s, show the game-over window, then
        // fade the blood and its background together through Spawn.
        Sequence goSeq = new Sequence(
            new CameraZoomAction(0.5f, view.cameraFollower, 0.4f, false), // camera zoom
            new TargetAction(new FadeIn(1f, 1f), blackScreen), // fade in fade out blackscreen
            new SendMessageAction(this, "onGameOverAnimationStart"), 
            new DestroyObjectAction(blackScreen),
            new TimeAction(3f), // wait
            new SendMessageAction(this, "onGameOverAnimationComplete"), 
            new Spawn(actions.ToArray() )
        );
        
        actionController.runAction(goSeq, gameObject);
    }
    
    /// <summary>
    /// Called by name through SendMessageAction in gameOver, so renaming it breaks that sequence.
    /// Clears all units, switches to menu music, reports the survival time, shows the window and
    /// asks for a review.
    /// </summary>
    public void onGameOverAnimationComplete()
    {
        unitController.immediatelyDestroyAllUnits();
        GameFacade.soundController.playMenu2();
        
        achivementsController.fireGameOverAction(_model.time);
        
        view.showPlacard(view.gameoverWindow, false);
        
        askForReview();
    }
    /// <summary>
    /// Also reached by name from gameOver. It silences music and sounds before the death sound, so
    /// only that sound plays.
    /// </summary>
    public void onGameOverAnimationStart()
    {
        GameFacade.soundController.stopMusic();
        GameFacade.soundController.stopAllSounds(true);
		
        GameFacade.soundController.playGameSound(GameConstants.kPlayerDeathSound);
        
        GameObjectUtils.setActiveRecursevly(_view.wrestlerDeathAnimation, true);
        _enemyGenerator.clearEnemyTexturesAndSlots();
    }
    /// <summary>
    /// Ignored unless paused. It goes through the isPaused property so the music volume is restored
    /// as well as the flag.
    /// </summary>
    public void onResumeClick()
    {
        if (!_isPaused)
        {
            return;
        }
        
        isPaused = false;
        
        GameObjectUtils.setActive(view.btnPause, !_isPaused);
        view.hidePlacard(view.pauseWindow);
    }
        
    /// <summary>
    /// Refuses while the tutorial is paused, the game is already paused, or a mini-game runs. It
    /// then sets Time.timeScale to 1 before showing the pause window.
    /// </summary>
    public void pause()
    {
        if (_tutorialController.isPaused || _isPaused || _miniGameController.isStarted)
        {
            return;
        }

        isPaused = true;
        
        GameObjectUtils.setActive(view.btnPause, !_isPaused);
        Time.timeScale = 1f;
        view.showPlacard(view.pauseWindow, true);
    }
    
    /// <summary>
    /// Each guard returns early: not enough kills since the last mini-game, an attack selected, the
    /// camera not at its resting zoom, the model busy, or the tutorial refusing. cameraZoomOut and
    /// the isBusy setter call this again later, and the kill counter resets only when the mini-game
    /// actually starts.
    /// </summary>
    public void tryToStartMiniGame()
	{
		if (_model.countDiedZombiesByMiniGame < _enemyGenerator.countDiedZombiesByMiniGame)
		{
            return;
		}
		
        if (GameFacade.instance.view.selectedAttacksPanel.isExistSelectedAttack)
		    return;
        
		if (view.camMain.camera.orthographicSize != GameConstants.kMinCameraOrthographicSize)
        {
            return;
        }
		
        if (_model.isBusy)
        {
            return;
        }
		
		if (!_tutorialController.onMiniGameStarted())
		{
			return;
		}
		
		_miniGameController.startMininGame();
		
        GameObjectUtils.setActiveRecursevly(GameFacade.instance.view.attackPanelController.attackButtons, false);
        GameObjectUtils.setActive(GameFacade.instance.view.attackPanelController.switchAttackButton, false);
		
        _model.countDiedZombiesByMiniGame = 0;
    }

    public bool isBusy
    {
        get
        {
            return _model.isBusy;
        }

        // Clearing the busy flag immediately retries the mini-game, which may have been skipped
        // while busy.
        set
        {
            _model.isBusy = value;
            if (_model.isBusy)
            {
                return;
            }

            tryToStartMiniGame();
        }
    }

    public bool isPaused
    {
        get
        {
            return _isPaused;
        }
        
        // A music volume of 0 is left untouched, so muted music stays muted. Otherwise paused
        // means kMusicVolume (0.15) and running means 0.5.
        set
        {
            _isPaused = value;
            if (0 != soundController.musicVolume)
            {
                soundController.musicVolume = _isPaused ? GameConstants.kMusicVolume : 0.5f;
            }
        }
    }

    public void loadPlist()
    {
        // Pausing stops the match from running while the configuration downloads.
        // onLoadPlistComplete is expected to follow.
        _isPaused = true;
        PlistLoader plistLoader = gameObject.AddComponent<PlistLoader>();
        plistLoader.parsePlistByUrl(GameConstants.kDropboxUrl, GameConstants.kDropboxFileName);
    }
    
    public void cameraZoomOut(float time, float zoomOut)
    {
        // Any earlier zoom on the camera is stopped first, so two zoom sequences cannot overlap.
        actionController.stopAllActionsFromTarget(view.camMain);
        
        Sequence seq = new Sequence(
            new CameraZoomAction(0.5f, view.cameraFollower, zoomOut, true),
            new TimeAction(time),
            new CameraZoomAction(0.5f, view.cameraFollower, GameConstants.kMinCameraOrthographicSize, false),
            new SendMessageAction(this, "tryToStartMiniGame")
            );
        
        actionController.runAction(seq, view.camMain);
    }

    public override void onLoadPlistComplete()
    {
        // When isParsedModel is false, the base class handles completion and nothing is parsed
        // here. Otherwise the constants are reparsed and the scene reloads to apply them.
        if (!GameFacade.globalValues.isParsedModel)
        {
            base.onLoadPlistComplete();
            return;
        }

        GameConstants.parseModel();
        
        GameFacade.globalValues.isParsedModel = true;
        
        reloadGame();
    }

	/// <summary>
	/// Fills the time, kill count and wrestler placeholders in the configured message. The
	/// "#luchazombie" tag is replaced by the store link that IS_LITE_VERSION selects.
	/// </summary>
	public void onTweetClick()
	{
		string reply = GameConstants.kTwitterMessage;
		
		reply = reply.Replace("<Insert Time>", _view.lblTimer.text);
		reply = reply.Replace("<Insert Kill count>", _model.countDiedZombies.ToString());
		reply = reply.Replace("<Insert Wrestler>", GameConstants.kWrestlerFullNames[GameFacade.globalValues.selectedCharacter]);
		string appStoreLink = GameConstants.IS_LITE_VERSION ? "http://play.google.com/store/apps/details?id=com.subversive.luchazombie.free" : "http://play.google.com/store/apps/details?id=com.subversive.luchazombiehd";
		reply = reply.Replace("#luchazombie", appStoreLink);
		
		GameFacade.tweetMessage(reply);
	}
	
    public override void onBackClick()
    {

		// Back from the pause window leaves the match; otherwise it only pauses.
		if (isPaused)
		{
            gotoSelectCharacters();
		}
		else
		{
	        pause();
		}
    }
	
    protected override void onUpdate()
    {
		// A tutorial pause or a running mini-game replaces the whole frame, so time, touch input
		// and spawning do not advance during either.
		if (_tutorialController.isPaused)
		{
			_tutorialController.update();
			return;
		}
		
		if (_miniGameController.isStarted)
		{
            updateBehavioursForObject(_view.camMain);
			_miniGameController.update();
			return;
		}
		
        foreach (UnitProxy unit in _model.units)
        {
            unit.updateBehaviours();
        }
		
		
        
        _model.time += Time.deltaTime;
        
        _achivementsController.update();

        _view.renderTime();
		
        _touchController.update();
        
        _tutorialController.update();
		
        _enemyGenerator.updateBehaviour();
		
        updateBehavioursForObject(_view.camMain);
        updateBehavioursForObject(_view.camHud);
			
        // Iterates over a snapshot, so behaviours can register or unregister during the loop
        // without breaking the foreach.
        GameObject[] gameObjects = _model.registeredBehaviours.ToArray();
        foreach (GameObject gameObject in gameObjects)
        {
            updateBehavioursForObject(gameObject);
        }
        
        
        if (_isTest || _model.units.Count < 2 || _frameCount++ < 3)
        {
            return;
        }
        _isTest = true;

	}
	    
    protected override void onFixedUpdate()
    {
        // Physics-step behaviours freeze under the same two conditions that stop onUpdate's normal
        // frame.
        if (_tutorialController.isPaused)
            return;
        
        if (_miniGameController.isStarted)
            return;
        
        foreach (UnitProxy unit in _model.units)
        {
            unit.fixedUpdateBehaviours();
        }
        
        GameObject[] gameObjects = _model.registeredBehaviours.ToArray();
        foreach (GameObject gameObject in gameObjects)
        {
            fixedUpdateBehavioursForObject(gameObject);
        }
	}
	    
    protected Camera mainCamera
	{
        get
		{
            return _view.camMain.camera;
        }
    }
	    
    protected override void layoutHud()
    {
    }
    
    
	// private properties
	UnitProxy player
	{
	    get{return _model.player;}
	}
		// actions
	void gotoSelectCharacters()
	{
		// Pausing the action controller first stops queued sequences from firing while the scene
		// changes.
		actionController.isPaused = true;
        gotoScene("SelectCharacter");
	}
        
    
    void reloadGame()
    {
        // The death animation is destroyed explicitly before the reload, and its reference is
        // cleared.
        if (null != _view.wrestlerDeathAnimation)
        {
            Destroy(_view.wrestlerDeathAnimation);
            _view.wrestlerDeathAnimation = null;
        }
        
        gotoScene("Game");
    }
    protected override void switchToScene(string sceneName)
	{
		// The back camera is shown before Loader.Load so something renders while the next scene
		// loads.
		showBackCamera();
        Loader.Load(sceneName);
	}
    	
	// 
    void deleteAllSceneObjects()
    {
        GameObject[] gameObjects = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
    	
        foreach (GameObject go in gameObjects)
        {
            // Keeps this controller's own object and background-tagged objects; everything else is
            // destroyed immediately.
            if (go == gameObject || go.tag == GameConstants.kBackgroundTag)
                continue;

            DestroyImmediate(go);
        }
    }
	
    bool isRunnedStandalone
    {
        // True when at most two cameras exist in the scene.
        get { return Camera.allCameras.Length <= 2; }
    }
    
    bool isDealloced
    {
        get { return null == _model; }
    }
    
    void gotoScene(string scene)
    {
        // addMatch runs before saveGame so the finished match is part of the saved prefs. Then
        // labels, joysticks, actions and sounds are shut down, and the audience and HUD camera are
        // destroyed before the switch.
        addMatch();
        
        saveGame();
        
		ComboAttack.stopComboAttack();
		
        view.lblCountDiedZombies.gameObject.SetActive(false);
        view.lblWrestlerName.gameObject.SetActive(false);
        view.lblTimer.gameObject.SetActive(false);
        
        Joystick[] joysticks = (Joystick[]) FindSceneObjectsOfType(typeof(Joystick));
        foreach (Joystick joystick in joysticks)
        {
            joystick.Disable();
        }
        
        actionController.stopAllActions(false);
        soundController.stopAllSounds(false);
        soundController.stopMusic();
            
        Destroy(view.audience.gameObject);
        view.audience = null;
        
        Destroy(view.camHud);
        view.camHud = null;
		
        switchToScene(scene);
    }
    
    void saveGame()
    {
        GameFacade.globalValues.savePlayerPrefs();
    }
    
    void addMatch()
    {
        // The match statistics go to the entry in globalValues.players at the selected character's
        // index.
        PlayerMetadata playerMetadata = GameFacade.globalValues.players[GameFacade.globalValues.selectedCharacter];

        playerMetadata.addMatch(_model.time, _model.countDiedZombies);
    }
    void destroy()
    {
        Destroy(gameObject);
    }
    
    void askForReview()
    {
        // Shows the review prompt through the EtceteraAndroid plugin with the configured title and
        // message.
        EtceteraAndroid.askForReview(4, 1, 24, GameConstants.kAskForReviewTitle, GameConstants.kAskForReviewMessage, false);
    }
}
