/*
 * Holds the game's global settings and lookup tables as static fields. Some are fixed at compile
 * time, and the rest are filled from the loaded plist configuration by parseModel. Fields with
 * initializers act as defaults until parseModel runs. Fields without one, such as the name and
 * atlas arrays, the social strings and the achievement list, stay null until then. parseModel
 * reads each value through PlistObject by a dotted key such as "debug.ENABLE_SOUNDS", so it has to
 * run after the plist data is available and before any code indexes those arrays.
 */
using UnityEngine;
using System.Collections;

public class GameConstants
{
    /// <summary>
    /// These two flags have no initializer, so they are false until parseModel copies the plist
    /// values into them.
    /// </summary>
    public static bool GENERATE_ENEMIES;
    public static bool ENABLE_ENEMIES;
    public static bool ENABLE_SOUNDS = true;
    public static bool ENABLE_MUSIC = true;
    public static bool RESPAWN_ATTAKS = false;
    public static bool ENABLE_CHEATS = false;
    public static bool SHOW_DEBUG_GUI = false;
    public static bool ENABLE_TUTORIAL = false;
    public static bool IMMORTAL_PLAYER = false;
    public static bool IMMORTAL_ZOMBIES = false;
    /// <summary>
    /// Starts true. parseModel only reads the plist value while it is still true, so once it turns
    /// false no later parse can set it back to true during the run.
    /// </summary>
    public static bool IS_LITE_VERSION = true;
	
    /// <summary>
    /// A default of 1 is kept only until parseModel reads "debug.ACHIVEMENTS_TIME_SCALE".
    /// </summary>
    public static float ACHIVEMENTS_TIME_SCALE = 1;
	
	public static bool SAVE_CONFIG_TO_RESOURCES = false;
	public static bool LOAD_FROM_RESOURCES = true;
	public static bool USE_BLOOD_LAYER = true;
	
    /// <summary>
    /// GameController.isPaused uses this as the music volume while paused, and 0.5 while running,
    /// unless the volume is already 0.
    /// </summary>
    public const float kMusicVolume = 0.15f;
    public const string BUTTON_OK = "OK";
    public const string BUTTON_CANCEL = "Cancel";
    public const string BUTTON_YES = "Yes";
    public const string BUTTON_NO = "No";

    public const float kMiniGameCameraOrthographicSize = 0.4f;

    /// <summary>
    /// The main camera rests at kMinCameraOrthographicSize. GameController.cameraZoomOut returns to
    /// it, and tryToStartMiniGame only proceeds when the main camera's size equals it exactly.
    /// </summary>
    public const float kMinCameraOrthographicSize = 0.8f;
    public const float kMaxCameraOrthographicSize = 1.3f;

    public const int kMaxSlotsForZombies = 10;
	
	//for parsing
	public static string kFacebookUrl;
	/// <summary>
	/// The social strings all start null and are set only at the end of parseModel. GameController
	/// opens kGooglePlayFullversionUrl when an alert's OK is pressed, and uses kTwitterMessage as
	/// the template whose placeholders onTweetClick replaces.
	/// </summary>
	public static string kTwitterUrl;
	public static string kAppstoteFullversionUrl;
	public static string kGooglePlayFullversionUrl;
	public static string kTwitterMessage;
	public static string kAppStoreLink;
	
	/// <summary>
	/// GameController.loadPlist passes this URL and kDropboxFileName to PlistLoader.parsePlistByUrl
	/// to fetch the configuration at run time.
	/// </summary>
	public const string kDropboxUrl = "http://files.example/luchazombie/";
	public const string kDropboxFileName = "luchaZombie.plist";
	public const string kDropboxLocalFilePath = "/Users/norlevo/Dropbox/Public/";
			
	
	public const string kTwitterConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
    public const string kTwitterConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
	
	public const int kAskForReviewLaunchCount = 10;
    /// <summary>
    /// GameController.askForReview hands this title and message to the review prompt.
    /// </summary>
    public const string kAskForReviewTitle = "Lucha Zombie";
    public const string kAskForReviewMessage = "Hola Luchadore! Enjoy smashing Zombies? If you have a minute, help support the game by rating it.";
    public const string kAskForReviewiTunesURL = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=674032110";
    public const string kAskForReviewiTunesURLLiteVersion = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=684844665";
	
    /// <summary>
    /// All these arrays are filled by parseModel. kWrestlerNames and kWrestlerFullNames are indexed
    /// by the selected character, so they need an entry for every selectable character.
    /// </summary>
    public static string[] kTutorialPrefabNames; 
    public static string[] kAudienceAtlases;
    public static string[] kWrestlerNames;
    public static string[] kWrestlerFullNames;
    public static string[] kWrestlerAtlases;
    public static string[] kZombieAtlases;
    public static string[] kWrestlerZombieAtlases;
    public static string[] kWrestlerHitSounds;
    public static string[] kZombieAudienceNames;
    public static AchivementMetadata[] kAchivements;
		
    /// <summary>
    /// Each element is itself an ArrayList, read as one item of the "effects.bloodEffects" or
    /// "effects.bloodWithHitEffects" arrays.
    /// </summary>
    public static ArrayList[] kBloodEffectNames;
    public static ArrayList[] kBloodWithHitEffectNames;
	
	// layers
	public static int GAME_LAYER = 8;
	public static int ARENA_LAYER = 9;
	public static int UNITS_LAYER = 10;
    public static int PLAYER_LAYER = 11;
    public static int CAGE_LAYER = 13;
    public static int GUI_LAYER = 14;	
	public static int CHUNKS_LAYER = 18;
    public static int PLAYER_WITHOUT_COLLISIONS_LAYER = 19;
    public static int AUDIENCE_LAYER = 20;
		
	/// <summary>
	/// Each default is a bare "{0}" slot. parseModel replaces both with the plist texts, formatted
	/// with the mini-game kill count.
	/// </summary>
	public static string kTutorialSceneMiniGameText = "{0}";
	public static string kTutorialMiniGameText = "{0}";
	public static string kAboutText = string.Empty;
	
    public static string kPlayerDeathSound = "player_death";
	
    /// <summary>
    /// Tags must exist in the project's tag list. GameController.deleteAllSceneObjects spares
    /// objects tagged kBackgroundTag, and gameOver fades the death-animation children whose names
    /// contain kBloodTag.
    /// </summary>
    public static string kPlayerTag = "player";
    public static string kZombieTag = "zombie";
    public static string kBigZombieTag = "bigZombie";
    public static string kPlayerScrollerTag = "PlayerScroller";
    public static string kSoundControllerTag = "SoundController";
	public static int kDefaultLayer = 0;
    public static string kMainCameraTag = "MainCamera";
    public static string kHudCameraTag = "HudCamera";
    public static string kBackgroundTag = "background";
    public static string kBloodTag = "blood";
    public static string kJoystickTag = "joystick";
    public static string kBackCameraTag = "BackCamera";
	public static string kZombieMoveAnimationName = "Walk2";
	
    public static string kCardCoverName = "cover";
	
    public static string kGCLeaderboardId = "grp.com.subversive.luchazombie.gc.global";
    public static string kAdMobID = "YOUR_ADMOB_ID";

    public static bool kIsAdMobTesting = false;
    public static bool kIsAdMobAndroidShow = false;
	
    public static string kButtonNonSelectedName = "new_LZ-54";
    public static string kButtonSelectedName = "new_LZ-53";
	
    public static string kIconName = "icon";
			
    public static Color kPlayerMaterialColor = new Color(0.5f, 0.5f, 0.5f, 1f); 

    /// <summary>
    /// Both arrays are built from the button constants, so GameController.alertButtonClickedEvent
    /// can match the clicked title against the same values.
    /// </summary>
    public static string[] BUTTONS_OK_CANCEL = new string[] { BUTTON_OK, BUTTON_CANCEL };
    public static string[] BUTTONS_YES_NO = new string[] { BUTTON_YES, BUTTON_NO };

    public static Color kCameraBackgroundColor = new Color(0.431f, 0.435f, 0.435f, 0.020f);

    
    public static string lblName = "lblName";
    public static string lblTime = "lblTime";
    public static string sprUpperTime = "upperLine";
	
    public static string kGameIntroSound = "LUCHA_GAME_1_Bm_140bpm_INTRO";
    public static string kGameLoopMusic = "LUCHA_GAME_1_Bm_140bpm_LOOP";
	
    public static Vector2 kUnitLeftTop = new Vector2(-1.28f, -6.92f);
    public static Vector2 kUnitRightBottom = new Vector2(1.28f, -4.91f);

    /// <summary>
    /// Stays at the origin until parseModel recomputes it from the two unit-area corners above.
    /// </summary>
    public static Vector2 kArenaCenter = Vector2.zero;
	
    public static float kAudienceXPosition = 2.25f;

    /// <summary>
    /// Reads every configurable value from the loaded plist by section-prefixed key, in this order:
    /// debug flags, main name and atlas arrays, effects, generator, achievements, tutorial, texts
    /// and social links. GameController calls it from onLoadPlistComplete and then reloads the
    /// scene, so the new values take effect on the next load.
    /// </summary>
    public static void parseModel()
    {
        GENERATE_ENEMIES = PlistObject<bool>.getValue("debug.GENERATE_ENEMIES");
        ENABLE_ENEMIES = PlistObject<bool>.getValue("debug.ENABLE_ENEMIES");
        // ENABLE_SOUNDS and ENABLE_MUSIC give up their true defaults here and take whatever the
        // plist holds.
        ENABLE_SOUNDS = PlistObject<bool>.getValue("debug.ENABLE_SOUNDS");
        ENABLE_MUSIC = PlistObject<bool>.getValue("debug.ENABLE_MUSIC");
        RESPAWN_ATTAKS = PlistObject<bool>.getValue("debug.RESPAWN_ATTAKS");
        ENABLE_CHEATS = PlistObject<bool>.getValue("debug.ENABLE_CHEATS");
        SHOW_DEBUG_GUI = PlistObject<bool>.getValue("debug.SHOW_DEBUG_GUI");
        ENABLE_TUTORIAL = PlistObject<bool>.getValue("debug.ENABLE_TUTORIAL");
        IMMORTAL_PLAYER = PlistObject<bool>.getValue("debug.IMMORTAL_PLAYER");
        IMMORTAL_ZOMBIES = PlistObject<bool>.getValue("debug.IMMORTAL_ZOMBIES");
		
        ACHIVEMENTS_TIME_SCALE = PlistObject<float>.getValue("debug.ACHIVEMENTS_TIME_SCALE");
		// The plist can only switch IS_LITE_VERSION off. A field that is already false is not read
		// again.
		if (IS_LITE_VERSION)
		{
			IS_LITE_VERSION = PlistObject<bool>.getValue("debug.IS_LITE_VERSION");
		}
        kAudienceAtlases = PlistObject<string>.getArrayValue("main.audienceAtlases");
        kWrestlerNames = PlistObject<string>.getArrayValue("main.wrestlerNames");
        kWrestlerFullNames = PlistObject<string>.getArrayValue("main.wrestlerFullNames");
        kWrestlerAtlases = PlistObject<string>.getArrayValue("main.wrestlerAtlases");
        kZombieAtlases = PlistObject<string>.getArrayValue("main.zombieAtlases");
        kWrestlerZombieAtlases = PlistObject<string>.getArrayValue("main.wrestlerZombieAtlases");
        kWrestlerHitSounds = PlistObject<string>.getArrayValue("main.wrestlerHitSounds");
		
        kBloodEffectNames = PlistObject<ArrayList>.getArrayValue("effects.bloodEffects");
        kBloodWithHitEffectNames = PlistObject<ArrayList>.getArrayValue("effects.bloodWithHitEffects");
		
        kZombieAudienceNames = PlistObject<string>.getArrayValue("generator.zombieAudienceNames");
        kAchivements = PlistObject<AchivementMetadata>.getArrayValue("achivements");
		
		// The count comes from the first entry of "generator.countDiedZombiesByMiniGame", parsed
		// as a Vector2 string, with its y truncated to int. For example, (3, 12.7) gives 12. The
		// array therefore needs at least one entry, and the count must be known before the two
		// string.Format calls below.
		int count = (int) VectorUtils.parseVector2(PlistObject<string>.getArrayValue("generator.countDiedZombiesByMiniGame")[0]).y;
        kTutorialPrefabNames = PlistObject<string>.getArrayValue("tutorial.tutorialPrefabNames");
        // string.Format puts the count into the "{0}" slot of each tutorial text. Any other
        // numbered slot in the plist text would throw a FormatException.
        kTutorialSceneMiniGameText = string.Format(PlistObject<string>.getValue("tutorial.tutorialSceneMiniGameText"), count);
        kTutorialMiniGameText = string.Format(PlistObject<string>.getValue("tutorial.tutorialMiniGameText"), count);
        kAboutText = PlistObject<string>.getValue("texts.aboutText");
        // The midpoint of the unit area's corners: ((1.28 + -1.28) * 0.5, (-4.91 + -6.92) * 0.5) =
        // (0, -5.915).
        kArenaCenter = (kUnitRightBottom + kUnitLeftTop) * 0.5f;
		//socialIntegration
		kFacebookUrl = PlistObject<string>.getValue("socialIntegration.kFacebookUrl");
		// The social strings are read last and are plain copies of the "socialIntegration"
		// section. Their order has no effect.
		kTwitterUrl = PlistObject<string>.getValue("socialIntegration.kTwitterUrl");
		kAppstoteFullversionUrl = PlistObject<string>.getValue("socialIntegration.kAppstoteFullversionUrl");
		kGooglePlayFullversionUrl = PlistObject<string>.getValue("socialIntegration.kGooglePlayFullversionUrl");
		kTwitterMessage = PlistObject<string>.getValue("socialIntegration.kTwitterMessage");
		kAppStoreLink = PlistObject<string>.getValue("socialIntegration.kAppStoreLink");
    }
	
}
