/*
 * Shows the scrolling about screen: on start it plays the menu sound, writes the about text into a
 * label, scales the label, and sizes the scroller to the text's line count; back goes to the Menu
 * scene.
 */
using UnityEngine;

public class AboutSceneController : SceneSwitcher
{
    //--------------------------------------
    //PRIVATE MEMBERS
    //--------------------------------------
    [SerializeField]
    private GameObject _lblAboutText;
    [SerializeField]
    private ScrollerBehaviour _scroller;


    //--------------------------------------
    //INITIALIZE
    //--------------------------------------  
    override public void Start()
    {
        base.Start();
        soundController.playMenu1();
        string text = GameConstants.kAboutText;
        GameObjectUtils.setText(_lblAboutText, text);   
        GameObjectUtils.setMulScale(_lblAboutText, GameFactory.textMeshScale);
        // The scroll height is line count minus one, times a line height scaled like the label;
        // for example, ten lines at scale 1 give 9 steps of 0.059.
        _scroller.setScrollableHeight(text.Split('\n').Length - 1, 0.059f * GameFactory.textMeshScale);
    }

    override public void onInitialized()
    {
        base.onInitialized();
    }

    override public void onBackClick()
    {
        Loader.Load("Menu");
    }    
}
