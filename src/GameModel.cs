/*
 * Holds the state of one game session: the player and the other units, elapsed time, kill counts,
 * score, lists of scene objects, various flags and the ad banner state. The constructor calls
 * updateConfig first, because creating the player reads the unit metadata map that updateConfig
 * loads from plist config. Most fields are set through properties by other code. dealloc clears
 * the lists and deallocates every unit that has not died, including the player, then drops its
 * references.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/**
 * GameModel 
 */
public class GameModel : IDealloc
{
    private UnitProxy _player;

    private List<UnitProxy> _units;
    private float _time;
    private int _countDiedZombies;
    private int _countDiedZombiesByMiniGame;
    private int _totalScore;
    private int _maxLives;
    private List<GameObject> _registeredBehaviours;
    private List<GameObject> _gameLayerObjects;
    private List<GameObject> _audience;
    private List<GameObject> _fakeAudience;

    private bool _isSelectedComboAttack;
    private bool _isUsedCage;
    private float _zombieOutOfRingSpeedK;
    private float _bigZombieOutOfRingSpeedK;
    private bool _isBusy;

    private Hashtable _unitsMap;
    private EtceteraActions _etceteraAction;

    private GUIStyle _fpsTextStyle;

    /// <summary>
    /// A banner result waiting to be acted on; GameView repositions its top GUI on BannerRecieved
    /// or BannerFailed and then resets the state to None.
    /// </summary>
    public enum AdBannerState
    {
        BannerRecieved,
        BannerFailed,
        None
    }

    private AdBannerState _bannerCurrentState = AdBannerState.None;

    //--------------------------------------
    //INITIALIZE
    //--------------------------------------
    
    /**
     * Constructor
     */
    public GameModel()
    {
        _fpsTextStyle = new GUIStyle();
        // This must come before the player is created, because unitMetadataByName reads _unitsMap.
        updateConfig();
        _registeredBehaviours = new List<GameObject>();
        _audience = new List<GameObject>();
        _fakeAudience = new List<GameObject>();
        _units = new List<UnitProxy>();
        _player = new Player(unitMetadataByName(GameConstants.kPlayerTag));
        // The maximum starts at the player's starting lives and is only raised later by
        // playerLiveFactor.
        _maxLives = _player.lives;
        _time = 0.0f;
        _countDiedZombies = 0;
        _countDiedZombiesByMiniGame = 0;
        _isBusy = false;
        _isSelectedComboAttack = false;
        _isUsedCage = false;
        _totalScore = 0;
    }

    /**
     * Destructor
     */
    public void dealloc()
    {
        _fpsTextStyle = null;
        _audience.Clear();
        _audience = null;
        _fakeAudience.Clear();
        _fakeAudience = null;
        _unitsMap.Clear();
        _unitsMap = null;
        destroyAllUnits();
        _registeredBehaviours.Clear();
        _registeredBehaviours = null;
        // _gameLayerObjects is only assigned through its property, so it may still be null here.
        if (null != _gameLayerObjects)
        {
            _gameLayerObjects.Clear();
        }
        _gameLayerObjects = null;
        _units = null;
        _player = null;
    }

    /**
     * Destroy all units
     */
    public void destroyAllUnits()
    {
        // The player is added to the unit list so the same loop handles it. The loop runs over an
        // array copy, so changes to _units during the loop cannot disturb it.
        _units.Add(_player);
        UnitProxy[] units = _units.ToArray();
        foreach (UnitProxy unit in units)
        {
            // Units that have already died are skipped rather than deallocated again.
            if (unit.isDied)
            {
                continue;
            }
            unit.dealloc();
        }
        // Clearing also removes the player entry added above.
        _units.Clear();
    }

    /**
     * Update configuration
     */
    public void updateConfig()
    {
        _unitsMap = PlistObject<UnitMetadata>.getHashValue("units");
        _zombieOutOfRingSpeedK = PlistObject<float>.getValue("generator.zombieOutOfRingSpeedK");
        _bigZombieOutOfRingSpeedK = PlistObject<float>.getValue("generator.bigZombieOutOfRingSpeedK");
    }

    /**
     * Return unitMetadata for name
     */
    public UnitMetadata unitMetadataByName(string name)
    {
        // Returns a clone rather than the stored map entry. An unknown name makes the as-cast
        // yield null, and the Clone call then throws a NullReferenceException.
        return (UnitMetadata)(_unitsMap[name] as UnitMetadata).Clone();
    }

    //--------------------------------------
    // Properties
    //--------------------------------------    
    public bool isBusy
    {
        get { return _isBusy; }
        set { _isBusy = value; }
    }

    public AdBannerState bannerCurrentState
    {
        get { return _bannerCurrentState; }
        set { _bannerCurrentState = value; }
    }

    public GUIStyle fpsTextStyle
    {
        get { return _fpsTextStyle; } 
    }

    public EtceteraActions etceteraAction
    {
        get { return _etceteraAction; }
        set { _etceteraAction = value; }
    }

    public bool isUsedCage
    {
        get { return _isUsedCage; }
        set { _isUsedCage = value; }
    }

    public UnitProxy player
    {
        get { return _player; }
        set { _player = value; }
    }

    public List<GameObject> audience
    {
        get { return _audience; }
    }

    public List<GameObject> fakeAudience
    {
        get { return _fakeAudience; }
    }

    public float zombieOutOfRingSpeedK
    {
        get { return _zombieOutOfRingSpeedK; }
    }

    public float bigZombieOutOfRingSpeedK
    {
        get { return _bigZombieOutOfRingSpeedK; }
    }   

    public List<UnitProxy> units
    {
        get { return _units; }
    }

    public float time
    {
        get { return _time; }
        set { _time = value; }
    }
    
    public int totalScore
    {
        get { return _totalScore; }
        set { _totalScore = value; }
    }

    public List<GameObject> registeredBehaviours
    {
        get { return _registeredBehaviours; }
    }

    public int countDiedZombies
    {
        get { return _countDiedZombies; }
        set { _countDiedZombies = value; }
    }

    public int countDiedZombiesByMiniGame
    {
        get { return _countDiedZombiesByMiniGame; }
        set { _countDiedZombiesByMiniGame = value; }
    }

    public float playerLiveFactor
    {
        get 
        {
            // The maximum follows the highest lives seen. For example, with a maximum of 100 and
            // 50 lives the factor is 0.5; if lives reach 120, the maximum becomes 120 and the
            // factor is 1.0.
            _maxLives = Math.Max(player.lives, _maxLives);
            return (float)player.lives / (float)_maxLives;
        }
    }

    public int playerMaxLives
    {
        // This value only changes when playerLiveFactor is read.
        get { return _maxLives; }
    }

    public bool isSelectedComboAttack
    {
        get { return _isSelectedComboAttack; }
        set { _isSelectedComboAttack = value; }
    }

    public List<GameObject> gameLayerObjects
    {
        get { return _gameLayerObjects; }
        set { _gameLayerObjects = value; }
    }


}
