using System;
using UnityEngine;

/// <summary>
/// Screen-space helpers for GUI textures.
/// </summary>
public static class GUIUtils
{
    /// <summary>
    /// The smallest screen rectangle, in pixels, that holds all the elements: each one's pixel
    /// inset moved by its position as a fraction of the screen.
    /// </summary>
    public static Rect GetRectByGUIElements(GUITexture[] elements)
    {
        float xMin = float.MaxValue;
        float yMin = float.MaxValue;
        float xMax = float.MinValue;
        float yMax = float.MinValue;
        foreach (GUITexture element in elements)
        {
            Rect inset = element.pixelInset;
            Vector3 position = element.transform.position;
            float x = position.x * Screen.width + inset.x;
            float y = position.y * Screen.height + inset.y;
            xMin = Math.Min(xMin, x);
            yMin = Math.Min(yMin, y);
            xMax = Math.Max(xMax, x + inset.width);
            yMax = Math.Max(yMax, y + inset.height);
        }
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }
}
