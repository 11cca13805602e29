/*
 * Base class for scene controllers. It sets the tk2d asset platform before the base Start,
 * rescales backgrounds and lines when the scene wakes, and creates the shared sound controller on
 * first use. On Android the Escape key is routed to onBackClick, which subclasses override.
 */
using UnityEngine;

public class BaseScene : BaseBehaviour
{
    private GUIStyle _statTextStyle = new GUIStyle();      

    override public void Start()
    {
        // Assigned before base.Start runs, so the rest of startup sees the chosen platform.
        tk2dSystem.CurrentPlatform = GameFactory.currentAssetPlatform;
        base.Start();
    }

    override public void Awake()
    {       
        base.Awake();
        layoutHud();
    }

    //--------------------------------------
    // GET/SET
    //--------------------------------------  
    protected SoundController soundController
    {
        get 
        { 
            // The getter returns whatever globalValues holds after the generate call.
            if (null == GameFacade.globalValues.soundController)
            {
                GameFactory.generateSoundController();
            }
            return GameFacade.globalValues.soundController; 
        }
    }

    //--------------------------------------
    //PRIVATE METHODS
    //--------------------------------------  

    virtual protected void layoutHud()
    {
        GameObject[] objects = (GameObject[])FindSceneObjectsOfType(typeof(GameObject));
        foreach (GameObject obj in objects)
        {
            // "background" is matched case-insensitively but "line" is matched case-sensitively,
            // so any name containing "line" (for example "lineScaled") also gets its X scale set.
            if (obj.name.ToLower().Contains("background"))
            {
                obj.transform.localScale = GameFactory.backgroundScale;
            }
            if (obj.name.Contains("line"))
            {
                GameObjectUtils.setXScale(obj, GameFactory.lineXScale);
            }
        }
    }

    virtual public void onBackClick()
    {
    }    

    virtual protected void OnGUI()
    {
        // The memory label is drawn only when debug GUI is on and no FPS display script has been
        // added.
        if (!GameConstants.SHOW_DEBUG_GUI || GameFacade.isAddFPSDisplayScript)
        {
            return;
        }
        GUI.Label(new Rect(5, 5, 150, 30), GameFacade.getMemoryStatistic(), _statTextStyle);
    }

    void LateUpdate()
    {
        if (!GameFacade.isAndroid)
        {
            return;
        }
        // Checked in LateUpdate, so a key press is handled once per frame after the frame's
        // updates.
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        onBackClick();
    }
}
