/*
 * Holds the game scene's cameras, HUD labels, placard windows and other references. On Start it
 * scales and positions the HUD. It formats the timer, copies stats into placards (the pause and
 * game-over windows), and animates placards in and out with actions on the shared action
 * controller. Every placard animation ends with a SendMessageAction that calls onPlacardShowed,
 * which sets the placard's active state and the pause flags. Update moves the top GUI once for
 * each banner result, and the sound and music buttons toggle the sound controller and refresh
 * their sprites.
 */
using UnityEngine;

public class GameView : BaseBehaviour
{
    //--------------------------------------
    //PUBLIC MEMBERS
    //--------------------------------------  
    public GameObject camMain;
    public GameObject camHud;
    public GameObject camEffects;
    public GameObject flashCameraEffect;
    public GameObject sprWrestlerIcon;
    public GameObject sprWrestlerVSZombiesIcon;
    public tk2dTextMesh lblTimer;
    public tk2dTextMesh lblCountDiedZombies;
    public tk2dTextMesh lblWrestlerName;    
    public GameObject sprLifebarBlood;
    public GameObject sprLifebarBloodBack;
    public AttackPanelController attackPanelController; 
    public SelectedAttacksPanel selectedAttacksPanel; 
    public RopeDescentBehaviour ropeLeft;
    public RopeDescentBehaviour ropeRight;
    public CameraFollower cameraFollower;
    public Transform audience;
    public GameObject pauseWindow;
    public GameObject gameoverWindow;
    public GameObject wrestlerDeathAnimation;
    public Transform topGUI;
    public Material playerMaterial;
    public GameObject bloodBackground;
    public Transform enemySlotsParent;
    public GameObject btnClearPlayerPrefs;
    public Transform audienceZombiesContainer;

    //--------------------------------------
    //PRIVATE MEMBERS
    //--------------------------------------     
    [SerializeField]
    private GameObject _btnMusic;
    [SerializeField]
    private GameObject _btnSound;
    [SerializeField]
    public GameObject btnPause;

    //--------------------------------------
    //INITIALIZE
    //--------------------------------------  

    override public void Start()
    {       
        base.Start();

        btnClearPlayerPrefs.SetActive(GameConstants.ENABLE_CHEATS);
       
        // The pause button, both windows' panels and the X scale of their lines all get the same 1
        // + buttonScaleOffset factor.
        GameObjectUtils.setScale(btnPause, 1 + GameFactory.buttonScaleOffset);
        GameObjectUtils.setScale(GameObjectUtils.recursiveChildByName(pauseWindow, "panel", true), 1 + GameFactory.buttonScaleOffset);
        GameObjectUtils.setXScale(GameObjectUtils.recursiveChildByName(pauseWindow, "lineScaled", true), 1 + GameFactory.buttonScaleOffset);
        GameObjectUtils.setScale(GameObjectUtils.recursiveChildByName(gameoverWindow, "panel", true), 1 + GameFactory.buttonScaleOffset);
        GameObjectUtils.setXScale(GameObjectUtils.recursiveChildByName(gameoverWindow, "lineScaled", true), 1 + GameFactory.buttonScaleOffset);
        updatePositions();
        updateBtnSounds();        
        
        GameObjectUtils.updatePositionByObject(sprWrestlerIcon.transform, 0.21f, 0.935f);
        GameObjectUtils.updatePositionByObject(sprWrestlerVSZombiesIcon.transform, 0.21f, 0.935f);
        // The last character in the players list gets a wider gap (0.22) between the two icons;
        // the others get 0.18.
        float offset = (GameFacade.globalValues.selectedCharacter == GameFacade.globalValues.players.Count - 1) ? 0.22f : 0.18f;
        GameObjectUtils.setXPosition(sprWrestlerVSZombiesIcon, sprWrestlerIcon.transform.position.x - offset);
        GameObjectUtils.updatePositionByObject(sprLifebarBloodBack.transform, 0.32f, 0.926f);
        GameObjectUtils.updatePositionByObject(sprLifebarBlood.transform, 0.32f, 0.926f);
        // The blood bar starts at the same point as its backing and is then shifted 0.273 to the
        // right of it.
        GameObjectUtils.setXPosition(sprLifebarBlood, sprLifebarBloodBack.transform.position.x + 0.273f);
    }

    void Update()
    {
        updateTopGUI();
    }

    private void updateTopGUI()
    {
        // None means no banner change is waiting, so nothing is moved.
        if (GameFacade.instance.model.bannerCurrentState == GameModel.AdBannerState.None)
        {
            return;
        }

        if (GameFacade.instance.model.bannerCurrentState == GameModel.AdBannerState.BannerRecieved)
        {
            // A received banner pushes the top GUI down to -0.15; a failed one puts it back at 0.
            GameObjectUtils.setLocalYPosition(topGUI, -0.15f);
        }
        else
        {
            if (GameFacade.instance.model.bannerCurrentState == GameModel.AdBannerState.BannerFailed)
            {
                GameObjectUtils.setLocalYPosition(topGUI, 0);
            }
        }

        // Resetting to None means each banner result moves the GUI only once.
        GameFacade.instance.model.bannerCurrentState = GameModel.AdBannerState.None;
    }

    //--------------------------------------
    //DESTROY
    //--------------------------------------

    override public void dealloc()
    {
        flashCameraEffect = null;
        wrestlerDeathAnimation = null;
        audience = null;
        ropeLeft = null;
        ropeRight = null;
        camMain = null;
        camHud = null;
        camEffects = null;
        cameraFollower = null;
        pauseWindow = null;
        gameoverWindow = null;
        btnPause = null;
        base.dealloc();
    }

    public void renderTime()
    {
        // For example, time 125.7 gives 2 minutes and (int)5.7 = 5 seconds; seconds below ten get
        // a leading zero, so the label reads "2:05".
        int minutes = (int)System.Math.Floor(model.time / 60);
        int seconds = (int)(model.time - minutes * 60);
        string pad = (seconds < 10) ? "0" : string.Empty;
        GameObjectUtils.setText(lblTimer, minutes + ":" + pad + seconds);
    }   

    public void updatePositions()
    {
        attackPanelController.updatePositions();
    }

    public void handlePlacard(GameObject placard)
    {
        // Without a timer label there are no stats to copy, so the placard is left as it is.
        if (null == lblTimer)
        {
            return;
        }
        // Time and kill counts are copied from the HUD labels' current text, so each placard shows
        // what the HUD shows.
        GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(placard, "lblCountTime", true), lblTimer.text);
        GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(placard, "lblCountZombies", true), lblCountDiedZombies.text);
        GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(placard, "lblFinalScoreCount", true), GameFacade.instance.model.totalScore.ToString());
        GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(placard, "lblTimeSurvivedCount", true), lblTimer.text);
        GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(placard, "lblZombiesKilledCount", true), lblCountDiedZombies.text);
        // The icon sprite name is 1-based: character index 0 uses "mask_1".
        SpriteUtils.setSpriteByName(GameObjectUtils.recursiveChildByName(placard, "wrestlerIcon", true), "mask_" + (GameFacade.globalValues.selectedCharacter + 1));
    }

    //--------------------------------------
    //GET/SET
    //--------------------------------------

    public string wrestlerName
    {
        set
        {
            if (null == lblWrestlerName)
            {
                return;
            }
            // The scale depends on name length: up to 13 characters gives 0.8, 14–15 gives 0.7,
            // and longer gives 0.6. The HUD label is scaled by 1 + diff and the pause label by
            // diff + 0.1; for example, 14 characters give 1.7 and 0.8.
            float diff = 0.8f;
            diff = (value.Length > 13) ? 0.7f : diff;
            diff = (value.Length > 15) ? 0.6f : diff;
            GameObjectUtils.setText(lblWrestlerName, value);
            GameObjectUtils.setScale(lblWrestlerName.gameObject, 1 + diff);
            GameObject lblWrestlerNameInPause = GameObjectUtils.recursiveChildByName(pauseWindow, "lblWrestlerName", true);
            GameObjectUtils.setText(lblWrestlerNameInPause, value);
            GameObjectUtils.setScale(lblWrestlerNameInPause, diff + 0.1f);
        }
    }    

    public string wrestlerFullName
    {
        set
        {
            GameObject gameOverTitle = GameObjectUtils.recursiveChildByName(gameoverWindow, "lblWrestlerName", true);
            if (null == gameOverTitle)
            {
                return;
            }
            GameObjectUtils.setText(gameOverTitle, value);
            // A BoxCollider added in Unity fits the object's rendered bounds, so its center ± half
            // size give the title's extent. Each side marker is placed 0.1 beyond that edge. A
            // collider is added every time this setter runs.
            BoxCollider gameOverTitleCollider = (BoxCollider)gameOverTitle.AddComponent(typeof(BoxCollider));    

            Vector3 bounds = gameOverTitleCollider.center - gameOverTitleCollider.size * 0.5f;                                      
            const float kOffset = 0.1f;
            bounds.x -= kOffset;
            GameObjectUtils.setXPosition(GameObjectUtils.recursiveChildByName(gameoverWindow, "startLeft", true), bounds.x);
            
            bounds = gameOverTitleCollider.center + gameOverTitleCollider.size * 0.5f;
            bounds.x += kOffset;
            GameObjectUtils.setXPosition(GameObjectUtils.recursiveChildByName(gameoverWindow, "startRight", true), bounds.x);
        }
    }
    
    //--------------------------------------
    //EVENTS
    //--------------------------------------

    public void onSoundClick()
    {
        GameFacade.soundController.switchSound();
        updateBtnSounds();
    }

    public void onMusicClick()
    {
        // Music toggles between exactly 0.15 and 0; any other volume becomes 0.15. The new value
        // is saved before the button sprites are refreshed.
        GameFacade.soundController.musicVolume = GameFacade.soundController.musicVolume == 0.15f ? 0 : 0.15f;
        GameFacade.soundController.save();
        updateBtnSounds();
    }    

    //--------------------------------------
    //PUBLIC
    //--------------------------------------

    public void fadeInPlacard(GameObject placard)
    {     
        // The action controller is unpaused so the fade actions can run, while the units are
        // paused.
        GameFacade.instance.actionController.isPaused = false;       
        GameObjectUtils.setActiveRecursevly(placard, true);
        GameFacade.instance.unitController.pauseAllUnits();
        GameObject blackLayer = GameObjectUtils.recursiveChildByName(placard, "backCover", true);
        // The placard and its black cover both start transparent. Over 0.5 s the cover fades to
        // 0.8 and the placard to 1, and then onPlacardShowed(placard, true, true) is called.
        GameObjectUtils.setAlpha(blackLayer, 0);
        GameObjectUtils.setAlpha(placard, 0);
        const float kTime = 0.5f;
        Action[] seq = new Action[] {new FadeIn(kTime, 1), new SendMessageAction(this, "onPlacardShowed", new object[] {placard, true, true})};
        GameFacade.instance.actionController.runAction(new FadeIn(kTime, 0.8f), blackLayer);
        GameFacade.instance.actionController.runAction(new Sequence(seq), placard);

        handlePlacard(placard);
    }

    public void showPlacard(GameObject placard, bool isPausedGamePlay = true)
    {
        GameFacade.instance.actionController.isPaused = false;        
        GameObjectUtils.setActiveRecursevly(placard, true);
        GameFacade.instance.unitController.pauseAllUnits();
        GameObject blackLayer = GameObjectUtils.recursiveChildByName(placard, "backCover", true);
        GameObjectUtils.setAlpha(blackLayer, 0);
        GameObject panel = GameObjectUtils.recursiveChildByName(placard, "panel", true);
        // The panel starts at y 7 and slides to (0, 5, 1) over 0.5 s while the cover fades in; the
        // line grows from zero X scale.
        GameObjectUtils.setYPosition(panel, 7);
        GameObject line = GameObjectUtils.recursiveChildByName(placard, "line", true);
        const float kTime = 0.5f;
        // After 0.5 s, onPlacardShowed gets isPausedGamePlay; when it is false, the game's pause
        // flag is left unchanged.
        Action[] seq = new Action[] {new TimeAction(kTime), new SendMessageAction(this, "onPlacardShowed", new object[] {placard, true, isPausedGamePlay})};
        GameFacade.instance.actionController.runAction(new FadeIn(kTime, 0.8f), blackLayer);
        GameFacade.instance.actionController.runAction(new MoveAction(kTime, new Vector3(0, 5, 1)), panel);
        GameFacade.instance.actionController.runAction(new Sequence(seq), placard);
        if (null != line)
        {
            GameObjectUtils.setXScale(line, 0);
            GameFacade.instance.actionController.runAction(new ScaleXAction(0.2f, true), line);
        }
        handlePlacard(placard);
    }

    /// <summary>
    /// This is the end step of the show and hide sequences. The action controller ends up paused
    /// while a placard is shown and running once it is hidden.
    /// </summary>
    public void onPlacardShowed(GameObject placard, bool isShowed, bool isPausedGamePlay = true)
    {
        GameObjectUtils.setActive(placard, isShowed);
        GameFacade.instance.actionController.isPaused = isShowed;
        if (!isPausedGamePlay)
        {
            return;
        }
        GameFacade.instance.isPaused = isShowed;
    }

    public void updateBtnSounds()
    {
        // The sprite suffix is "f" when the volume is 0 and "o" otherwise, for both buttons.
        string sprName = "new_LZ-19" + ((GameFacade.soundController.musicVolume == 0) ? "f" : "o");
        SpriteUtils.setBtnSpriteByName(_btnMusic.gameObject, sprName);
        sprName = "new_LZ-20" + ((GameFacade.soundController.soundVolume == 0) ? "f" : "o");
        SpriteUtils.setBtnSpriteByName(_btnSound.gameObject, sprName);
    }

    public void hidePlacard(GameObject placard)
    {
        // Units and actions are resumed before the panel slides back to y 7. The sequence ends
        // with onPlacardShowed(placard, false, true), which deactivates the placard and clears
        // both pause flags.
        GameFacade.instance.unitController.unpauseAllUnits();
        GameFacade.instance.actionController.isPaused = false;        
        GameObject blackLayer = GameObjectUtils.recursiveChildByName(placard, "backCover", true);
        GameObject panel = GameObjectUtils.recursiveChildByName(placard, "panel", true);
        GameObject line = GameObjectUtils.recursiveChildByName(placard, "line", true);
        const float kTime = 0.5f;
        Action[] seq = new Action[] { new TimeAction(kTime), new SendMessageAction(this, "onPlacardShowed", new object[] { placard, false, true })};
        GameFacade.instance.actionController.runAction(new FadeOut(kTime), blackLayer);
        GameFacade.instance.actionController.runAction(new MoveAction(kTime, new Vector3(0, 7, 1)), panel);
        GameFacade.instance.actionController.runAction(new Sequence(seq), placard);
        if (null != line)
        {
            // The line starts shrinking halfway through the 0.5 s hide.
            Action[] lineActions = new Action[] { new TimeAction(kTime * 0.5f), new ScaleXAction(0.3f, false) };
            GameFacade.instance.actionController.runAction(new Sequence(lineActions), line);
        }
    }

    public void showAchivement(string name, GameObject achivement)
    {
        // cur counts the achievement popups already under the HUD camera, plus one, so each new
        // popup slides 0.15 lower; for example, two showing give cur 3 and a drop of 0.45.
        int cur = GameObjectUtils.recursiveChildsByName(camHud, "achivement(Clone)", true).Length + 1;
        GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(achivement, "lblText", true), name);     
        // The world position is read before reparenting and reused as the local position under
        // camHud.
        Vector3 pos = achivement.transform.position;
        achivement.transform.parent = camHud.transform;
        achivement.transform.localPosition = pos;
        pos = achivement.transform.position;
        pos.y += 0.15f;
        pos.z += 0.3f;        
        achivement.transform.position = pos;
        // The popup slides in over 0.5 s, stays for 3 s, slides back to its start and is
        // destroyed. The sequence goes through runNonPausedAction rather than runAction.
        Action[] seq = new Action[] { 
            new MoveAction(0.5f, new Vector3(pos.x, pos.y - 0.15f * cur, pos.z - 0.3f)), 
            new TimeAction(3f), 
            new MoveAction(0.5f, pos),
            new DestroyObjectAction(achivement) };
        GameFacade.instance.actionController.runNonPausedAction(new Sequence(seq), achivement);
    }
    
    //--------------------------------------
    //PRIVATE
    //--------------------------------------
    
    private GameModel model
    {
        // A shortcut to the facade's current model, read on each access.
        get { return GameFacade.instance.model; }
    }    
}
