/*
 * Runs the main menu. Its buttons open other scenes through Loader, toggle sound and music, open
 * external links, or unfold one of two hidden button panels. initHud builds the two panels from
 * prefabs and fills three parallel arrays, where index 0 is the left panel opened by the social
 * button and index 1 is the right panel opened by the settings button. switchHiddingPanel,
 * showPanel and hidePanel all read these arrays. The back button asks a yes/no question whose
 * answer arrives through GameFacade.alertButtonClicked. Update spawns decorative star prefabs at
 * random intervals.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuController : SceneSwitcher {

	//--------------------------------------
	//  SERIALIZABLE VARIABLES
	//--------------------------------------
    [SerializeField] private tk2dButton _btnSound;
    [SerializeField] private tk2dButton _btnMusic;
    [SerializeField] private tk2dButton _btnSocial;
    [SerializeField] private tk2dButton _btnGameCenter;
    [SerializeField] private tk2dButton _btnSettings;
	[SerializeField] private GameObject	_btnPlay;
	[SerializeField] private GameObject	_btnBuyFullGame;
	
	[SerializeField] private GameObject[] _panel1Buttons;
	[SerializeField] private GameObject[] _panel2Buttons;
	
	//--------------------------------------
	//  PRIVATE VARIABLES
	//--------------------------------------
	private GameObject[] _panels;
	/// <summary>
	/// Buttons of each panel, at the same index as in _panels and _panelMainButtons.
	/// </summary>
	private GameObject[][] _panelButtons;
	private tk2dButton[] _panelMainButtons;
	
	/// <summary>
	/// Seconds until the next star spawn. It starts at 0, so the first Update spawns stars at once.
	/// </summary>
	private float _time;
	
	//--------------------------------------
	//  INSTANCE METHODS
	//--------------------------------------
    public override void Start() {
		base.Start();
		
		// Off Android the game center button gets a different sprite. On Android its click opens
		// the achievements scene instead.
		if (!GameFacade.isAndroid) SpriteUtils.setBtnSpriteByName(_btnGameCenter.gameObject, "new_LZ-26");
		foreach (GameObject btn in _panel1Buttons) {
			// DestroyImmediate removes any existing collider at once, so it is gone before the new
			// BoxCollider is added.
			if (null != btn.collider) { DestroyImmediate(btn.collider); }
			btn.AddComponent<BoxCollider>();
		}
		foreach (GameObject btn in _panel2Buttons) {
			if (null != btn.collider) { DestroyImmediate(btn.collider); }
			btn.AddComponent<BoxCollider>();
		}
		
		// Ads are initialized only in the lite version.
		if (GameConstants.IS_LITE_VERSION) AdMobAndroid.init(GameConstants.kAdMobID);
    }
	
	public override void onInitialized() {
		base.onInitialized();
		
		updateBtnSound();
		updateLiteButtons();
		
		// This subscription is removed again in dealloc. The handler quits on the Yes answer to
		// the dialog opened by onBackClick.
		GameFacade.alertButtonClicked += alertButtonClickedEvent;
		
		initHud();
	}
	
	public override void onStart() {
		soundController.playMenu1();
		
		base.onStart();
	}
	
	/// <summary>
	/// Unsubscribes the handler added in onInitialized and drops references before the base cleanup
	/// runs.
	/// </summary>
	public override void dealloc() {
		GameFacade.alertButtonClicked -= alertButtonClickedEvent;
		
		_btnSound = null;
		_btnSocial = null;
		_btnSettings = null;
		
		_panel1Buttons = null;
		_panel2Buttons = null;
		
		_panels = null;
		_panelButtons = null;
		_panelMainButtons = null;
		
		base.dealloc();
	}
	
	//--------------------------------------
	//  EVENTS
	//--------------------------------------
	
	public void alertButtonClickedEvent(string buttonTitle) {
		if (buttonTitle == GameConstants.BUTTON_YES) {
			// Any exception from quitting is swallowed. Every other button title leaves the menu
			// as it is.
			try {
				Application.Quit();
			}
			catch {}
			
			return;
		}
	}
		
	//--------------------------------------
	//  CALLBACKS CLICK BUTTONS
	//--------------------------------------
	
    public void onPlayClick() {
        Loader.Load(Loader.SCENE_SELECT_CHARACTER);
    }
	
	public void onBuyFullVersion() {
		Application.OpenURL(GameConstants.kGooglePlayFullversionUrl);
	}
	
	public void onFacebookClick() {
		Application.OpenURL(GameConstants.kFacebookUrl);
	}
	
	public void onTwitterClick() {
		Application.OpenURL(GameConstants.kTwitterUrl);
	}
	
	public void onGameCenterClick() {
		// Does nothing off Android.
		if (GameFacade.isAndroid) { Loader.Load(Loader.SCENE_ACHIVEMENTS); return; }
	}

    public void onSocialClick() {
        switchHiddingPanel(0);
    }
	
	public void onSettingsClick() {
        switchHiddingPanel(1);
    }
	
    public void onSoundClick() {
        soundController.switchSound();
        updateBtnSound();
    }
	
    public void onMusicClick() {
        soundController.switchMusic();
        updateBtnSound();
    }
	
    public void onTutorialClick() {
        Loader.Load(Loader.SCENE_TUTORIAL);
    }

	public void onAboutClick() {
        Loader.Load(Loader.SCENE_ABOUT);
    }
	
	public void onStatisticksClick() {
		Loader.Load(Loader.SCENE_STATISTICKS);
	}
	
	public override void onBackClick() {
		GameFacade.showMessage(string.Empty, "Are you sure you want to quit the game?", GameConstants.BUTTONS_YES_NO);

	}
	
	//--------------------------------------
	//  INSTANCE METHODS
	//--------------------------------------
    private void updateBtnSound() {
        // The suffix is "f" when the volume is 0 and "o" otherwise, so the sprite follows the
        // state just switched by onSoundClick or onMusicClick.
        string sprName = "new_LZ-19" + ((soundController.musicVolume == 0) ? "f" : "o");
        SpriteUtils.setBtnSpriteByName(_btnMusic.gameObject, sprName);
        sprName = "new_LZ-20" + ((soundController.soundVolume == 0) ? "f" : "o");
        SpriteUtils.setBtnSpriteByName(_btnSound.gameObject, sprName);
    }
	
	private void switchHiddingPanel(int index) {
		// The panel's y scale doubles as its state: 1 means shown, 0 means hidden, and anything
		// else means a show or hide is still animating, so the click is ignored.
		float panelScale = _panels[index].transform.localScale.y;
		
		if (panelScale != 1 && panelScale != 0) return;
		
		if (panelScale == 1) { hidePanel(index); return; }
		
		showPanel(index);
	}
	
	private void hidePanel(int index) {
		// Clears running actions before starting the hide animations.
		actionController.stopAllActions(false);
		
		GameObject panel = _panels[index];
		GameObject[] buttons = _panelButtons[index];
		tk2dButton mainButton = _panelMainButtons[index];
		
		float animDuration = 0.3f;
		// The fades fit into half the scale time. With 4 buttons each takes 0.3 / 4 * 0.5 = 0.0375
		// s, or 0.15 s in all.
		float flickeringTime = animDuration/buttons.Length * 0.5f;
		
		List<Action> actions = new List<Action>();
		for (int i = 0; i < buttons.Length; i++) actions.Add(new TargetAction(new FadeOut(flickeringTime), buttons[i]));
		
		// Reversed so that the buttons fade out last to first, the opposite order to showPanel.
		actions.Reverse();
		
		// The fade sequence, the collapse of the y scale and the rotation of the opening button
		// back to 0 all run at the same time.
		actionController.runAction(new Sequence(actions.ToArray()), panel);
		actionController.runAction(new ScaleAction(animDuration, new Vector3(1, 0, 1)), panel);
		actionController.runAction(new RotateAction(animDuration, Vector3.zero), mainButton.gameObject);
	}
	
	private void showPanel(int index) {
		actionController.stopAllActions(false);
		
		GameObject panel = _panels[index];
		GameObject[] buttons = _panelButtons[index];
		tk2dButton mainButton = _panelMainButtons[index];
		
		float animDuration = 0.3f;
		// With 4 buttons each fade lasts 0.075 s. A leading TimeAction of the same length delays
		// the first fade, so the sequence ends at 0.375 s, after the 0.3 s unfold.
		float flickeringTime = animDuration/buttons.Length;
		
		List<Action> actions = new List<Action>();
		
		actions.Add(new TimeAction(flickeringTime));
		
		for (int i = 0; i < buttons.Length; i++) actions.Add(new TargetAction(new FadeIn(flickeringTime, 1), buttons[i]));
		
		actionController.runAction(new Sequence(actions.ToArray()), panel);
		actionController.runAction(new ScaleAction(animDuration, Vector3.one), panel);
		// The opening button turns 180 degrees about z while its panel is shown, and hidePanel
		// turns it back to 0.
		actionController.runAction(new RotateAction(animDuration, new Vector3(0, 0,180)), mainButton.gameObject);
	}
	
	private GameObject initPanel(GameObject[] buttons, float xPosition) {
		// A 3-button array uses the panel1 prefab; any other count uses panel2.
		string prefabName = buttons.Length == 3 ? "panel1" : "panel2";
		
		GameObject panel = instatiatePrefab(prefabName);
		
		foreach (GameObject button in buttons) {
			SpriteUtils.setBtnSpriteByName(button, SpriteUtils.getSpriteName(button));
			button.GetComponent<tk2dSprite>().Build();
			// Buttons start fully transparent and the panel starts with y scale 0, which
			// switchHiddingPanel reads as hidden; showPanel later fades the buttons in.
			SpriteUtils.setAlpha(button, 0f);
		}
		
		GameObjectUtils.setXPosition(panel, xPosition);
		
		panel.transform.localScale = new Vector3(1, 0, 1);
		
		return panel;
	}
	
	private GameObject[] resizeButtons(GameObject[] buttons, int countButtons) {
		// Destroys the buttons beyond countButtons before shrinking the array. With fewer buttons
		// nothing is destroyed.
		for (int i = countButtons; i < buttons.Length; i++) { Destroy(buttons[i]); }
		
		return ArrayUtils.resizeArray(buttons, countButtons);
	}
	
	private void initHud() {
		foreach (GameObject btn in _panel1Buttons) {
			if (null != btn.collider) { DestroyImmediate(btn.collider); }
			btn.AddComponent<BoxCollider>();
		}
		foreach (GameObject btn in _panel2Buttons) {
			if (null != btn.collider) { DestroyImmediate(btn.collider); }
			btn.AddComponent<BoxCollider>();
		}
		
		// Both panels keep four buttons.
		_panel1Buttons = resizeButtons(_panel1Buttons, 4);
		_panel2Buttons = resizeButtons(_panel2Buttons, 4);
		
		GameObject leftPanel = initPanel(_panel1Buttons, 10f);
		GameObject rightPanel = initPanel(_panel2Buttons, 12f);
		
		// Index 0 is the left panel with the social button and index 1 the right panel with the
		// settings button, matching onSocialClick and onSettingsClick.
		_panels = new GameObject[]{ 
			leftPanel, rightPanel
		};
		_panelButtons = new GameObject[][]{ 
			_panel1Buttons, _panel2Buttons
		};
		_panelMainButtons = new tk2dButton[]{ 
			_btnSocial, _btnSettings
		};
	}
	
	private GameObject instatiatePrefab(string name) {
		// Loads from Resources under prefabs/menu/. The instance keeps the prefab's transform
		// unless the caller moves it.
		GameObject prefab = (GameObject)Resources.Load("prefabs/menu/" + name);
        return (GameObject)Instantiate(prefab);
	}
	
	private void Update() {
		_time -= Time.deltaTime;
		
		if (_time > 0) return;
		
		// The next spawn waits a random 2 to 5 seconds from MathUtil.random.
		_time = MathUtil.random(2, 5);
		
		int countStars = MathUtil.random(2, 3);
		
		// The loop starts at 1, so countStars - 1 stars are spawned.
		for (int i = 1; i < countStars; i++) initStar();
	}
	
	private void initStar() {
		GameObject star = instatiatePrefab("menuStar");
		
		Vector3 position = new Vector3(0, 0, -1);
		
		// Each star goes into a randomly picked band, left from -4.16 to -1.22 or right from 2.2
		// to 4.16, and sits at z -1.
		position.x = MathUtil.randomBool() ? MathUtil.random(-1.22f, -4.16f) : MathUtil.random(2.2f, 4.16f);
		position.y = MathUtil.random(-0.74f, 2.34f);
		
		star.transform.position = position;
	}
	
	private void updateLiteButtons() {
		// Without the lite version the buy button is shrunk to scale 0 and then deactivated, and
		// the play button sits at x 0. In the lite version the play button moves to -0.4 beside
		// the buy button.
		if (!GameConstants.IS_LITE_VERSION) {
			GameObjectUtils.setLocalXPosition(_btnBuyFullGame, GameConstants.IS_LITE_VERSION ? -10 : _btnBuyFullGame.transform.localPosition.x);
			GameObjectUtils.setScale(_btnBuyFullGame, 0);
		}
		
		_btnBuyFullGame.SetActive(GameConstants.IS_LITE_VERSION);
		
		float posX = GameConstants.IS_LITE_VERSION ? -0.4f : 0;
		
		GameObjectUtils.setLocalXPosition(_btnPlay, posX);
	}
}
