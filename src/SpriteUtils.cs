using UnityEngine;

/// <summary>
/// Helpers for the 2D Toolkit sprites and buttons of an object.
/// </summary>
public static class SpriteUtils
{
    public static void setSpriteByName(GameObject go, string spriteName)
    {
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
    }

    public static string getSpriteName(GameObject go)
    {
        return go.GetComponent<tk2dBaseSprite>().spriteName;
    }

    /// <summary>
    /// Shows the sprite and makes the button keep it when pressed and released.
    /// </summary>
    public static void setBtnSpriteByName(GameObject go, string spriteName)
    {
        tk2dButton button = go.GetComponent<tk2dButton>();
        if (null != button)
        {
            button.buttonUpSprite = spriteName;
            button.buttonDownSprite = spriteName;
            button.buttonPressedSprite = spriteName;
        }
        setSpriteByName(go, spriteName);
    }

    /// <summary>
    /// Sets the alpha of every sprite on and under the object, keeping their colours.
    /// </summary>
    public static void setAlpha(GameObject go, float alpha)
    {
        foreach (tk2dBaseSprite sprite in go.GetComponentsInChildren<tk2dBaseSprite>(true))
        {
            Color color = sprite.color;
            color.a = alpha;
            sprite.color = color;
        }
    }

    /// <summary>
    /// Colours every sprite on and under the object.
    /// </summary>
    public static void setColor(GameObject go, Color color)
    {
        foreach (tk2dBaseSprite sprite in go.GetComponentsInChildren<tk2dBaseSprite>(true))
        {
            sprite.color = color;
        }
    }
}
