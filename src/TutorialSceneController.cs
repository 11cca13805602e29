using UnityEngine;

/// <summary>
/// The Tutorial scene opened from the menu: shows the tutorial overlays one after another. A tap
/// shows the next one and a tap on the last goes back to the menu; Skip and the back key go back
/// at any time. The match's own tutorial keys are neither read nor written.
/// </summary>
public class TutorialSceneController : SceneSwitcher
{
    //--------------------------------------
    //PRIVATE MEMBERS
    //--------------------------------------
    private GameObject _tutorialPrefab;
    private int _tutorialIndex = -1;

    //--------------------------------------
    //INITIALIZE
    //--------------------------------------
    override public void Start()
    {
        base.Start();
        soundController.playMenu1();
    }

    override public void onStart()
    {
        base.onStart();
        showNextTutorial();
    }

    //--------------------------------------
    //EVENTS
    //--------------------------------------
    override public void onBackClick()
    {
        Loader.Load(Loader.SCENE_MENU);
    }

    public void onSkipTutorialClick()
    {
        onBackClick();
    }

    override protected void onUpdate()
    {
        base.onUpdate();
        if (Input.GetMouseButtonDown(0))
        {
            showNextTutorial();
        }
    }

    //--------------------------------------
    //PRIVATE METHODS
    //--------------------------------------
    private void showNextTutorial()
    {
        if (null != _tutorialPrefab)
        {
            Destroy(_tutorialPrefab);
        }
        if (++_tutorialIndex >= GameConstants.kTutorialPrefabNames.Length)
        {
            onBackClick();
            return;
        }
        string tutorialName = GameConstants.kTutorialPrefabNames[_tutorialIndex];
        _tutorialPrefab = GameFactory.generatePrefab("tutorial/" + tutorialName);
        GameObject btnSkipTutorial = GameObjectUtils.recursiveChildByName(_tutorialPrefab, "btnSkipTutorial", true);
        if (null != btnSkipTutorial)
        {
            btnSkipTutorial.GetComponent<tk2dButton>().targetObject = gameObject;
            btnSkipTutorial.GetComponent<tk2dButton>().viewCamera = Camera.main;
        }
        if (Tutorials.tutorial10.ToString() == tutorialName)
        {
            GameObjectUtils.setText(GameObjectUtils.recursiveChildByName(_tutorialPrefab, "TextMesh", false), GameConstants.kTutorialSceneMiniGameText);
        }
    }
}
