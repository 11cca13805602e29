// Stand-in for 2D Toolkit (tk2d): sprites keep a sprite name/id and colour within a placeholder
// collection, text meshes keep their text, buttons send their message when the host clicks them.
using System.Collections.Generic;
using UnityEngine;

// A placeholder sprite collection: art is blank, it only knows the names of the sprites asked of it.
public class tk2dSpriteCollectionData : Object
{
    public List<string> spriteNames = new List<string>();

    public int GetSpriteIdByName(string name)
    {
        int id = spriteNames.IndexOf(name);
        if (id >= 0) return id;
        spriteNames.Add(name);
        return spriteNames.Count - 1;
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    static tk2dSpriteCollectionData _blankCollection;

    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] int _spriteId;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;

    public tk2dSpriteCollectionData Collection
    {
        get
        {
            if (collection == null)
            {
                if (_blankCollection == null) _blankCollection = new tk2dSpriteCollectionData { name = "blankCollection" };
                collection = _blankCollection;
            }
            return collection;
        }
        set { collection = value; }
    }

    public int spriteId
    {
        get { return _spriteId; }
        set { _spriteId = value; }
    }

    // The name of the current sprite in its collection (null when the id names no sprite).
    public string spriteName
    {
        get { return _spriteId >= 0 && _spriteId < Collection.spriteNames.Count ? Collection.spriteNames[_spriteId] : null; }
        set { _spriteId = Collection.GetSpriteIdByName(value); }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    public int GetSpriteIdByName(string name)
    {
        return Collection.GetSpriteIdByName(name);
    }

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }

    public void SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
    }

    public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        Collection = newCollection;
        spriteId = newSpriteId;
    }

    // Rebuilds the sprite: keeps the id within the collection (an unknown id falls back to 0, as
    // the toolkit does).
    public void Build()
    {
        if (_spriteId < 0 || _spriteId >= Collection.spriteNames.Count) _spriteId = 0;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

// Clips have no length: a played clip ends at once unless it loops.
public class tk2dAnimatedSprite : tk2dSprite
{
    public bool playAutomatically;
    public bool loop;
    bool _playing;

    public bool Playing
    {
        get { return _playing; }
    }

    public void Play()
    {
        _playing = loop;
    }

    public void Stop()
    {
        _playing = false;
    }

    void Start()
    {
        if (playAutomatically) Play();
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    [SerializeField] string _text = "";
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    public int maxChars = 16;
    string _shownText = "";

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; }
    }

    // The text as last committed, cut to maxChars as the mesh shows it.
    public string shownText
    {
        get { return _shownText; }
    }

    public void Commit()
    {
        string t = _text ?? "";
        _shownText = t.Length > maxChars ? t.Substring(0, maxChars) : t;
    }
}

public class tk2dButton : MonoBehaviour
{
    public Camera viewCamera;
    public string buttonDownSprite = "button_down";
    public string buttonUpSprite = "button_up";
    public string buttonPressedSprite = "button_up";
    public GameObject targetObject;
    public string messageName = "";

    // Without a camera of its own the button uses the nearest camera above it, else the main one.
    protected virtual void OnEnable()
    {
        if (viewCamera != null) return;
        for (Transform node = transform; node != null && viewCamera == null; node = node.parent)
        {
            viewCamera = node.GetComponent<Camera>();
        }
        if (viewCamera == null) viewCamera = Camera.main;
    }

    // The host's click: on release the button sends its message to its target.
    public void Click()
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        if (targetObject != null && !string.IsNullOrEmpty(messageName)) targetObject.SendMessage(messageName);
    }
}

// A button that reacts on press; to the host a press is a click.
public class tk2dButtonPress : tk2dButton
{
}

public class tk2dAssetPlatform
{
    public string name;
    public float scale;

    public tk2dAssetPlatform(string name, float scale)
    {
        this.name = name;
        this.scale = scale;
    }
}

public class tk2dSystem
{
    static tk2dSystem _inst;
    static string _currentPlatform = "";

    public tk2dAssetPlatform[] assetPlatforms = new tk2dAssetPlatform[]
    {
        new tk2dAssetPlatform("1x", 1.0f),
        new tk2dAssetPlatform("2x", 2.0f),
    };

    public static tk2dSystem inst
    {
        get
        {
            if (_inst == null) _inst = new tk2dSystem();
            return _inst;
        }
    }

    public static string CurrentPlatform
    {
        get { return _currentPlatform; }
        set { _currentPlatform = value ?? ""; }
    }
}
