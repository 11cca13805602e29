/*
 * Stores a resolution class for the longer screen side in PlayerPrefs under "deviceResolution";
 * Start does so once per run, guarded by a static flag.
 */
using UnityEngine;

// Detect resolution and save data to playerprefs
[AddComponentMenu("MG Core/Graphics/ResolutionSelector")]
public class ResolutionSelector : MonoBehaviour
{
    public ResolutionSelector()
    {
    }

    private static bool isChoice = false;

    void Start()
    {
        if (!isChoice) ChoiceResolution();
    }


    public static void ChoiceResolution()
    {
        PlayerPrefs.SetString("deviceResolution", "@320");
        float deviceSize = (Screen.width > Screen.height) ? Screen.width : Screen.height;
        // Thresholds are checked in rising order and each match overwrites the last, so a long
        // side of 1136 ends as "@768" and 800 stays "@320".
        if (deviceSize >= 960)
        {
            PlayerPrefs.SetString("deviceResolution", "@640");
        }
        if (deviceSize >= 1024)
        {
            PlayerPrefs.SetString("deviceResolution", "@768");
        }
        if (deviceSize >= 2048)
        {
            PlayerPrefs.SetString("deviceResolution", "@1536");
        }
        isChoice = true;
    }
}
