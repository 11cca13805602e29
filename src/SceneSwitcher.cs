using UnityEngine;

/// <summary>
/// Base of the menu and game scenes: hides the scene, makes sure the config list is parsed,
/// initializes, plays the camera intro and then shows the scene and starts it. Updates reach the
/// scene only while it is not paused.
/// </summary>
public class SceneSwitcher : BaseScene
{
    private const float kShowSceneTime = 1f;

    protected bool _isPaused;

    private GameObject[] _hidedObjects;
    private CameraClearFlags _mainCameraClearFlags;

    //--------------------------------------
    //INITIALIZE
    //--------------------------------------

    override public void Start()
    {
        base.Start();
        _isPaused = true;
        // A new scene starts with running actions, whatever the scene before it left paused.
        actionController.isPaused = false;
        hideObjects();
        if (GameFacade.globalValues.isParsedModel)
        {
            initialize();
            return;
        }
        loadConfig();
    }

    override public void dealloc()
    {
        _hidedObjects = null;
        base.dealloc();
    }

    /// <summary>
    /// Runs once the config is parsed, before the intro. Every scene reads the saved players and
    /// achievements, which need the parsed config.
    /// </summary>
    public virtual void onInitialized()
    {
        GameFacade.globalValues.loadPlayerPrefs();
    }

    /// <summary>
    /// Runs after the intro, once the hidden objects are shown again; from here the scene updates.
    /// </summary>
    public virtual void onStart()
    {
        _isPaused = false;
    }

    //--------------------------------------
    //EVENTS
    //--------------------------------------

    /// <summary>
    /// Sent by PlistLoader once the config list is loaded.
    /// </summary>
    public virtual void onLoadPlistComplete()
    {
        GameConstants.parseModel();
        GameFacade.globalValues.isParsedModel = true;
        initialize();
    }

    /// <summary>
    /// Sent by ShowSceneAction when the camera intro ends.
    /// </summary>
    public void onShowSceneComplete()
    {
        setMainCameraClearFlags(_mainCameraClearFlags);
        showObjects(_hidedObjects);
        onStart();
    }

    public virtual void showObjects(GameObject[] showedObjects)
    {
        foreach (GameObject showedObject in showedObjects)
        {
            // An object destroyed during the intro stays gone.
            if (null == showedObject)
            {
                continue;
            }
            showedObject.SetActive(true);
        }
    }

    void Update()
    {
        if (_isPaused)
        {
            return;
        }
        onUpdate();
    }

    void FixedUpdate()
    {
        if (_isPaused)
        {
            return;
        }
        onFixedUpdate();
    }

    protected virtual void onUpdate()
    {
        updateBehavioursForObject(gameObject);
    }

    protected virtual void onFixedUpdate()
    {
        fixedUpdateBehavioursForObject(gameObject);
    }

    //--------------------------------------
    //GET/SET
    //--------------------------------------

    protected ActionController actionController
    {
        get { return GameFacade.globalValues.actionController; }
    }

    //--------------------------------------
    //SCENE SWITCH
    //--------------------------------------

    protected virtual void switchToScene(string sceneName)
    {
        showBackCamera();
        Loader.Load(sceneName);
    }

    /// <summary>
    /// The camera tagged BackCamera stays disabled in a scene and draws only while the scene is
    /// left.
    /// </summary>
    protected void showBackCamera()
    {
        GameObject backCamera = GameObject.FindGameObjectWithTag(GameConstants.kBackCameraTag);
        if (null == backCamera)
        {
            return;
        }
        backCamera.camera.enabled = true;
    }

    protected virtual void setMainCameraClearFlags(CameraClearFlags flags)
    {
        Camera mainCamera = Camera.main;
        if (null == mainCamera)
        {
            return;
        }
        mainCamera.clearFlags = flags;
    }

    /// <summary>
    /// Picks, among the root objects of the scene, those hidden until the intro ends: by default
    /// the ones that draw something (a mesh, a sprite or a label).
    /// </summary>
    protected virtual bool isHidedObject(GameObject hidedObject)
    {
        return hidedObject.GetComponentsInChildren<Renderer>().Length > 0
            || hidedObject.GetComponentsInChildren<tk2dBaseSprite>().Length > 0
            || hidedObject.GetComponentsInChildren<tk2dTextMesh>().Length > 0;
    }

    //--------------------------------------
    //PRIVATE METHODS
    //--------------------------------------

    private void loadConfig()
    {
        PlistLoader plistLoader = gameObject.AddComponent<PlistLoader>();
        plistLoader.parsePlistByUrl(GameConstants.kDropboxUrl, GameConstants.kDropboxFileName);
    }

    private void initialize()
    {
        onInitialized();
        showScene();
    }

    private void showScene()
    {
        Camera mainCamera = Camera.main;
        // Without a main camera there is nothing to zoom, so the scene is shown at once.
        if (null == mainCamera)
        {
            onShowSceneComplete();
            return;
        }
        _mainCameraClearFlags = mainCamera.clearFlags;
        setMainCameraClearFlags(CameraClearFlags.SolidColor);
        actionController.runAction(new ShowSceneAction(kShowSceneTime), gameObject);
    }

    private void hideObjects()
    {
        System.Collections.Generic.List<GameObject> hidedObjects = new System.Collections.Generic.List<GameObject>();
        GameObject[] objects = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
        foreach (GameObject sceneObject in objects)
        {
            if (!isSceneRootObject(sceneObject) || !isHidedObject(sceneObject))
            {
                continue;
            }
            hidedObjects.Add(sceneObject);
        }
        foreach (GameObject hidedObject in hidedObjects)
        {
            hidedObject.SetActive(false);
        }
        _hidedObjects = hidedObjects.ToArray();
    }

    /// <summary>
    /// The scene object itself, the cameras the intro and the switch use, and the sound and action
    /// controllers kept across scenes are never hidden.
    /// </summary>
    private bool isSceneRootObject(GameObject sceneObject)
    {
        if (sceneObject == gameObject || null != sceneObject.transform.parent || !sceneObject.activeSelf)
        {
            return false;
        }
        if (sceneObject.tag == GameConstants.kMainCameraTag || sceneObject.tag == GameConstants.kBackCameraTag || sceneObject.tag == GameConstants.kSoundControllerTag)
        {
            return false;
        }
        return null == sceneObject.GetComponent<ActionController>();
    }
}
