/*
 * Holds values shared across scenes: score, selected character, the player and achievement lists,
 * the shared sound and action controllers and manager objects. loadPlayerPrefs rebuilds both lists
 * from PlayerPrefs, falling back to defaults from GameConstants, and savePlayerPrefs writes them
 * back as serialized strings. actionController fetches ActionController.instance on each read and
 * keeps it, so dealloc can release it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GlobalValues : IDealloc
{
    private int _scores;
    private int _selectedCharacter;
    private SoundController _soundController;
    private ActionController _actionController;
    private bool _isParsedModel;
    private List<PlayerMetadata> _players;
    private List<BaseAchivement> _achivements;
    private GameObject _etceteraManager;
    private GameObject _twitterManager;

    public GlobalValues()
    {
        _players = new List<PlayerMetadata>();
        _achivements = new List<BaseAchivement>();
        _scores = 0;
        _selectedCharacter = 0;
        _soundController = null;
        _isParsedModel = false;
        _etceteraManager = null;
        _twitterManager = null;
    }

    public void dealloc()
    {
        _players.Clear();
        _players = null;
        _achivements.Clear();
        _achivements = null;
        _soundController.dealloc();
        _soundController = null;
        // Set only once the actionController property has been read.
        if (null != _actionController)
        {
            _actionController.dealloc();
        }
        _actionController = null;
        _etceteraManager = null;
        _twitterManager = null;
    }

    public int scores
    {
        get { return _scores; }
        set { _scores = value; }
    }

    public List<PlayerMetadata> players
    {
        get { return _players; }
    }

    public List<BaseAchivement> achivements
    {
        get { return _achivements; }
    }

    public int selectedCharacter
    {
        get { return _selectedCharacter; }
        set { _selectedCharacter = value; }
    }

    public ActionController actionController
    {
        get 
        {
            _actionController = ActionController.instance;
            return _actionController; 
        }
    }

    public bool isParsedModel
    {
        get { return _isParsedModel; }
        set { _isParsedModel = value; }
    }

    public GameObject etceteraManager
    {
        get { return _etceteraManager; }
        set { _etceteraManager = value; }
    }

    public GameObject twitterManager
    {
        get { return _twitterManager; }
        set { _twitterManager = value; }
    }       

    public SoundController soundController
    {
        get { return _soundController; }
        set { _soundController = value; }
    }

    /**
     * Load values from PlayerPrefs
     */
    public void loadPlayerPrefs()
    {
         // Both lists are cleared before loading, so calling this again does not duplicate
         // entries.
         _achivements.Clear();
        if (PlayerPrefs.HasKey("achivements"))
        {
            BaseAchivement[] achivs = (BaseAchivement[])Serializer.deserializeObjectFromString(PlayerPrefs.GetString("achivements"));
            _achivements.AddRange(achivs);
        }
        // Defaults are used when no saved key exists or the saved array is empty. Each achievement
        // is created by its class name, with its metadata as the constructor argument.
        if (_achivements.Count == 0)
        {
            foreach (AchivementMetadata metadata in GameConstants.kAchivements)
            {
                BaseAchivement achiv = (BaseAchivement)ClassUtils.createInstance(metadata.className, new object[] { metadata });
                _achivements.Add(achiv);
            }
        }
        // Achievements are ordered by ascending index; OrderBy is stable, so equal indexes keep
        // their loaded order.
        BaseAchivement[] sorted = _achivements.ToArray().OrderBy(x => x.index).ToArray();
        _achivements.Clear();
        foreach (BaseAchivement item in sorted)
        {
            _achivements.Add(item);
        }


        _players.Clear();
        if (!PlayerPrefs.HasKey("players"))
        {
            // kWrestlerFullNames is indexed with the same i, so it needs at least as many entries
            // as kWrestlerNames.
            for (int i = 0; i < GameConstants.kWrestlerNames.Length; i++)
            {
                _players.Add(new PlayerMetadata(GameConstants.kWrestlerNames[i], GameConstants.kWrestlerFullNames[i]));
            }
            // Defaults are never written here; they reach PlayerPrefs only when savePlayerPrefs
            // runs.
            return;
        }
        PlayerMetadata[] players = (PlayerMetadata[])Serializer.deserializeObjectFromString(PlayerPrefs.GetString("players"));
        _players.AddRange(players);
    }

    /**
     * Save values to PlayerPrefs
     */
    public void savePlayerPrefs()
    {
        // Both keys are overwritten as whole arrays, and PlayerPrefs.Save writes them to storage.
        PlayerPrefs.SetString("players", Serializer.serializeObjectToString(_players.ToArray()));
        PlayerPrefs.SetString("achivements", Serializer.serializeObjectToString(_achivements.ToArray()));
        PlayerPrefs.Save();     
    }
}
