/*
 * Lists the stored achievements as rows under a panel and expands the one the user taps.
 * onInitialized creates a TouchController limited to the GUI layer, skins the shared highlight
 * line and builds one cell per achievement, and each frame onUpdate drives that controller. A tap
 * moves the highlight onto the touched cell, collapses the previous selection and expands the new
 * one. FingerGestures drag events raise _isScrolled, so a tap made while scrolling changes
 * nothing. The touch controller lives from onInitialized to dealloc.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchivementsSceneController : SceneSwitcher
{
    [SerializeField]
    private Transform _panel;
    [SerializeField]
    private ScrollerBehaviour _scroller;
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private GameObject _highlightLine;
    private TouchController _touchController;
    /// <summary>
    /// Cells in the same order as the achievements list, so a cell's index here is the selected
    /// index.
    /// </summary>
    private List<GameObject> _items;
    /// <summary>
    /// Set by drag move and cleared by drag end or finger up.
    /// </summary>
    private bool _isScrolled = false;  
    /// <summary>
    /// -1 means no cell is expanded.
    /// </summary>
    private int _selectedIndex = -1;

    override public void Start()
    {
        base.Start();
        soundController.playMenu1();
    }
    
    override public void onInitialized()
    {
        base.onInitialized();
        _touchController = new TouchController(_camera);
        _touchController.touchedLayer1 = GameConstants.GUI_LAYER;
        SpriteUtils.setSpriteByName(GameObjectUtils.recursiveChildByName(_highlightLine, "highlight", true), GameFactory.achivementHighLightName);
        initCells();
    }    

    override public void dealloc()
    {
        _touchController.dealloc();
        _touchController = null;
        base.dealloc();
    }

    public void onTouchObject(GameObject touchedObject)
    {
        if (_isScrolled)
        {
            return;
        }   
        // IndexOf gives -1 for anything that is not a cell, which hides the highlight and clears
        // the selection without selecting anything.
        int index = _items.IndexOf(touchedObject);
        _highlightLine.SetActive(index > -1);
        // This must run before _selectedIndex is overwritten, because unselectItem uses it to find
        // the cell to collapse.
        unselectItem();
        if (index == -1)
        {
            return;
        }
        // Parenting the highlight to the cell at local zero keeps it on that row as the panel
        // scrolls.
        _highlightLine.transform.parent = touchedObject.transform;
        _highlightLine.transform.localPosition = Vector3.zero;
        _selectedIndex = index;
        selectItem();
    }

    //--------------------------------------
    //EVENTS
    //--------------------------------------
    override protected void onUpdate()
    {
        base.onUpdate();
        _touchController.update();
    }
        
    override public void onBackClick()
    {
        Loader.Load("Menu");
    }    
        
    private void initCells()
    {
        _items = new List<GameObject>();
        int index = 0;
        foreach (BaseAchivement achievement in GameFacade.globalValues.achivements)
        {
            // Both counters advance together, so each cell is placed at -index * item height below
            // the panel origin.
            _items.Add(initCell(_items.Count, index, achievement));
            index++;
        }
        // The scrollable range is two rows shorter than the list; for example, 10 achievements
        // give 8 item heights of scroll.
        _scroller.setScrollableHeight(_items.Count - 2, GameFactory.achivementItemHeight);
    }   

    private GameObject initCell(int yIndex, int index, BaseAchivement achievement)
    {
        GameObject cell = GameFactory.generateAchivementItem();
        cell.transform.parent = _panel;
        cell.transform.localPosition = new Vector3(0, -yIndex * GameFactory.achivementItemHeight, 0);
        GameObject title = GameObjectUtils.recursiveChildByName(cell, "lblName", true);
        GameObjectUtils.setText(title, achievement.name);
        GameObject description = GameObjectUtils.recursiveChildByName(cell, "lblDescription", true);
        // The wrap width shrinks as text grows: scale 1 gives 60 characters per line and scale 2
        // gives 30.
        float maxCharLen = 60f * (1f / GameFactory.textMeshScale);
        string[] descriptionLines = StringUtils.splitStringByMaxChars(achievement.description, (int)maxCharLen);
        GameObjectUtils.setText(description, string.Join("\n", descriptionLines));
        // Descriptions stay hidden until a cell is selected.
        GameObjectUtils.setActive(description, false);
        // When isClosed is false, the title, description and icon are drawn at half alpha.
        if (!achievement.isClosed)
        {
            float alpha = 0.5f;
            GameObjectUtils.setAlpha(description, alpha);
            GameObjectUtils.setAlpha(title, alpha);
            GameObjectUtils.setAlpha(GameObjectUtils.recursiveChildByName(cell, "icon", true), alpha);
        }
        return cell;
    }

    private void selectItem()
    {
        GameObject item = _items[_selectedIndex];
        GameObject title = GameObjectUtils.recursiveChildByName(item, "lblName", true);
        GameObject description = GameObjectUtils.recursiveChildByName(item, "lblDescription", true);
        GameObject icon = GameObjectUtils.recursiveChildByName(item, "icon", true);

        int linesCount = GameObjectUtils.getText(description).Split('\n').Length;
        // Each extra description line lifts the layout by 0.04. For example, three lines give an
        // offset of 0.08: the description sits at 0.08 - 0.05 / scale and the title at icon y +
        // 0.08.
        float yOffset = (linesCount - 1) * 0.04f;
        GameObjectUtils.setLocalYPosition(description, yOffset - 0.05f / GameFactory.textMeshScale);
        GameObjectUtils.setLocalYPosition(title, icon.transform.localPosition.y + yOffset);
        GameObjectUtils.setActive(description, true);        
    }

    private void unselectItem()
    {
        if (_selectedIndex == -1)
        {
            return;
        }
        GameObject item = _items[_selectedIndex];
        GameObject title = GameObjectUtils.recursiveChildByName(item, "lblName", true);   
        // Puts the title back at icon y + 0.04, the collapsed position, and hides the description.
        GameObjectUtils.setLocalYPosition(title, GameObjectUtils.recursiveChildByName(item, "icon", true).transform.localPosition.y + 0.04f);
        GameObjectUtils.setActive(GameObjectUtils.recursiveChildByName(item, "lblDescription", true), false);
        _selectedIndex = -1;
    }

    private void OnEnable()
    {
        // The events are static, so the handlers are added on enable and removed on disable; a
        // disabled controller then no longer reacts to drags.
        FingerGestures.OnDragMove += OnDragMoveFunction;
        FingerGestures.OnDragEnd += OnDragEndFunction;
        FingerGestures.OnFingerUp += OnFingerUpFunction;
    }

    private void OnDisable()
    {
        FingerGestures.OnDragMove -= OnDragMoveFunction;
        FingerGestures.OnDragEnd -= OnDragEndFunction;
        FingerGestures.OnFingerUp -= OnFingerUpFunction;
    }

    void OnFingerUpFunction(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        _isScrolled = false;
    }

    void OnDragMoveFunction(Vector2 fingerPos, Vector2 delta)
    {
        _isScrolled = true;
    }

    void OnDragEndFunction(Vector2 fingerPos)
    {
        _isScrolled = false;
    }   
}
