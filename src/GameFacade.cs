/*
 * Gives the rest of the game one access point to a running game's controller, model and view, plus
 * static platform queries and dialogs that forward to IntegrationController along with a lazily
 * created GlobalValues. Constructing a GameFacade from a GameController registers it as the shared
 * instance and caches the controller's model and view, and dealloc clears that instance and those
 * references. Most instance members are one-line pass-throughs to the controller, its unit
 * controller, its factory or the model, so they work only between construction and dealloc. Static
 * members don't need an instance.
 */
using UnityEngine;


public class GameFacade : IDealloc
{
	/// <summary>
	/// Subscriptions go straight onto IntegrationController.alertButtonClicked, so handlers belong
	/// to that event rather than to any facade and stay attached after dealloc.
	/// </summary>
	public static event System.Action<string> alertButtonClicked {
		add {IntegrationController.alertButtonClicked += value;}
		remove {IntegrationController.alertButtonClicked -= value;}
	} 
	
	private static GameFacade _instance;

	public static GameFacade instance 
	{
		get
		{
			// Throws instead of returning null, so any use before a facade is constructed, or
			// after dealloc, fails right away.
			if( _instance == null )
			{	
				throw new System.Exception("Game facade may be first initialized");
			}
			return _instance;
		}
	}

	private static GlobalValues _globalValues;

	
	public static GlobalValues globalValues
	{
		get
		{
			// Created on first access and never cleared by dealloc, so one GlobalValues is shared
			// by every facade for the life of the program.
			if( _globalValues == null )
			{
				_globalValues = new GlobalValues();
			}
			return _globalValues;	
		}
	}
	
	public static SoundController soundController
	{
		get { return globalValues.soundController; }
	}

	public static void tweetMessage( string message )
	{
		IntegrationController.tweetMessage( message , globalValues);
	}

	public static bool isWidePhone 
	{
		get { return IntegrationController.isWidePhone; }
	}
	
	public static bool isAddFPSDisplayScript
	{
		get { return isAndroid; }
	}

	public static bool isIpad 
	{
		get { return IntegrationController.isIPad; }
	}

	public static bool isIpad1
	{
		get { return IntegrationController.isIPad1; }
	}

	public static bool isEditor 
	{
		get { return IntegrationController.isEditor; }
	}

	public static bool isWeakCpu 
	{
		get {
			// For example, a 480x320 screen has a largest side of 480 and counts as weak, while
			// 960x640 counts as weak only on a first iPad or on Android.
			return isIpad1 || System.Math.Max( Screen.width, Screen.height ) <= 480 || isAndroid;
		}
	}

	public static bool isAndroid
	{
		get { return IntegrationController.isAndroid; }
	}
	
	public static string getMemoryStatistic()
	{
		return IntegrationController.getMemoryStatistic();
	}
	
	public static void showMessage( string title, string message, string[] buttons )
	{
		IntegrationController.showMessage( title, message, buttons, globalValues );
	}

	private GameController _controller;
	private GameModel _model;
	private GameView _view;

	
	public GameFacade( GameController controller )
	{
		// A later facade overwrites this static reference, and the earlier object keeps its own
		// controller, model and view fields.
		_instance = this;

		_controller = controller;
		_model = controller.model;
		_view = controller.view;
	}

	public void dealloc()
	{
		// After this, the instance getter throws, and instance members that read the cleared
		// fields fail with NullReferenceException.
		_instance = null;

		_controller = null;
		_model = null;
		_view = null;
	}

	public bool isZoomingOut
	{
		// The camera's orthographic size is compared exactly against the minimum, so any size
		// other than the minimum counts as zoomed out.
		get { return _view.camMain.camera.orthographicSize != GameConstants.kMinCameraOrthographicSize; }
	}

	public GameObject camera
	{
		get { return _view.camMain; }
	}

	public GameModel model
	{
		get { return _model; }
	}
	
	public GameView view
	{
		get { return _view; }
	}
	
	public UnitController unitController 
	{
		get { return _controller.unitController; }
	}

	public TutorialController tutorialController
	{
		get { return _controller.tutorialController; }
	}

	public AchivementsController achivementsController
	{
		get { return _controller.achivementsController; }
	}

	public GameController gameController
	{
		get { return _controller; }
	}

	public TouchController touchController
	{
		get { return _controller.touchController; }
	}

	/// <summary>
	/// Read from the static GlobalValues rather than the controller, so this keeps working after
	/// dealloc clears the controller.
	/// </summary>
	public ActionController actionController
	{
		get { return globalValues.actionController; }
	}

	public GameFactory factory
	{
		get { return _controller.factory; }
	}

	public UnitProxy player
	{
		get { return _model.player; }
	}

	public void tryToStartMiniGame()
	{
		_controller.tryToStartMiniGame();
	}

	public float playerLiveFactor
	{
		get { return _model.playerLiveFactor; }
	}

	public bool isBusy
	{
		get { return _controller.isBusy; }
		set { _controller.isBusy = value; }
	}

	public bool isSelectedComboAttack
	{
		get { return _model.isSelectedComboAttack; }
		set { _model.isSelectedComboAttack = value; }
	}

	public bool isUsedCage
	{
		get { return _model.isUsedCage; }
	}

	public void closeAchivement( BaseAchivement achivement )
	{
		_controller.closeAchivement( achivement );
	}

	public void setDamageToUnit( UnitProxy attackedUnit, BaseAttack attack ) 
	{
		_controller.unitController.setDamageToUnit( attackedUnit, attack );
	}

	public bool isAttackDiedUnit( UnitProxy attackedUnit, BaseAttack attack )
	{
		return _controller.unitController.isAttackDiedUnit( attackedUnit, attack );
	}

	public bool removeUnit( UnitProxy unit )
	{
		return _controller.unitController.removeUnit( unit );
	}

	public void gameOver ()
	{
		_controller.gameOver();
	}

	public void pause()
	{
		_controller.pause();
	}

	/// <summary>
	/// With no zoomOut argument, 1.3 is passed on to the controller.
	/// </summary>
	public void cameraZoomOut( float time, float zoomOut = 1.3f)
	{
		
		_controller.cameraZoomOut( time, zoomOut );
	}
	
	public UnitProxy createUnitByGameObject( GameObject gameObject )
	{
		return _controller.factory.createUnitByGameObject( gameObject );
	}

	public void runAction( Action action, GameObject target )
	{
		actionController.runAction( action, target );
	}
	
	public void stopAllActionsFromTarget( GameObject target )
	{
		actionController.stopAllActionsFromTarget( target );
	}

	public bool registerBehaviour( GameObject gameObject )
	{
		return _controller.registerBehaviour( gameObject );
	}

	public void unregisterBehaviour( GameObject gameObject )
	{
		_controller.unregisterBehaviour( gameObject );
	}

	public void putEnemyToZombiesSLot( GameObject zombie )
	{
		_controller.factory.putEnemyToZombiesSLot( zombie );
	}
	
	public void updateLifeBar()
	{
		_controller.updateLifeBar();
	}

	public void loadPlist()
	{
		_controller.loadPlist();
	}

	public Vector3 correctUnitPosition( Vector3 position )
	{
		return _controller.unitController.correctUnitPosition( position );
	}

	public Vector4 ringBordersByUnitPosition( Vector3 unitPosition )
	{
		return _controller.unitController.ringBordersByUnitPosition( unitPosition );
	}

	public void blindAllUnits()
	{
		_controller.unitController.blindAllUnits();
	}

	public void dieUnit( UnitProxy unit )
	{
		_controller.unitController.dieUnit( unit );
	}

	/// <summary>
	/// Both the getter and setter go straight to the controller, and the facade stores no paused
	/// state of its own.
	/// </summary>
	public bool isPaused
	{
		get { return _controller.isPaused; }
		set { _controller.isPaused = value; }
	}

}
