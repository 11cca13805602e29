/*
 * Counts frames per window of about one second of level time and draws that count and a running
 * minimum on screen.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class FPSDisplayScript : MonoBehaviour
{
    float windowStartTime;
    public int fps;
    public int lastFPS;
    private int minFPS;
    public GUIStyle textStyle = new GUIStyle();

    void Start()
    {
        windowStartTime = Time.timeSinceLevelLoad;
        minFPS = -3;
    }

    void Update()
    {
        if (Time.timeSinceLevelLoad - windowStartTime <= 1)
        {
            fps++;
        }
        else
        {
            lastFPS = fps + 1;
            // minFPS starts at -3 and climbs by one per window, so three windows pass before the
            // fourth count seeds it; after that it keeps the lowest count.
            minFPS = minFPS == 0 ? lastFPS : minFPS;
            minFPS = minFPS < 0 ? minFPS + 1 : Math.Min(minFPS, lastFPS);

            windowStartTime = Time.timeSinceLevelLoad;
            fps = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(5, 5, 150, 30), "fps " + lastFPS + " min " + minFPS, textStyle);
    }

}
