using UnityEngine;

/// <summary>
/// Helpers for the NGUI widgets of the crowd: sprites and draw order.
/// </summary>
public static class NGUIUtils
{
    private static int _depth;

    public static void setSpriteByName(GameObject go, string spriteName)
    {
        go.GetComponent<UISprite>().spriteName = spriteName;
    }

    /// <summary>
    /// Starts the draw order of handleNGuiDepth again from 0.
    /// </summary>
    public static void resetNGuiDepth()
    {
        _depth = 0;
    }

    /// <summary>
    /// Draws the widget over every widget handled before it since the last reset.
    /// </summary>
    public static void handleNGuiDepth(GameObject go)
    {
        go.GetComponent<UIWidget>().depth = _depth++;
    }

    /// <summary>
    /// Orders by depth in the scene: the nearer the widget (the smaller its z), the later it is
    /// drawn.
    /// </summary>
    public static void handleNGuiDepthByZ(GameObject go)
    {
        go.GetComponent<UIWidget>().depth = Mathf.RoundToInt(-go.transform.position.z * 100f);
    }
}
