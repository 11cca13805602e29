// Stand-in for NGUI: atlases that can hand on to a replacement atlas, and widgets with a draw depth.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] UIAtlas _replacement;

    // An atlas may not replace itself, and two atlases may not replace each other.
    public UIAtlas replacement
    {
        get { return _replacement; }
        set
        {
            UIAtlas rep = value == this ? null : value;
            if (rep != null && rep.replacement == this) rep.replacement = null;
            _replacement = rep;
        }
    }
}

public class UIWidget : MonoBehaviour
{
    [SerializeField] int _depth;
    [SerializeField] Color _color = Color.white;

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    [SerializeField] string _spriteName;

    public string spriteName
    {
        get { return _spriteName; }
        set { _spriteName = value; }
    }
}
