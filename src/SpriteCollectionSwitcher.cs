/*
 * Switches this object's tk2d sprite to the collection built for the device's resolution class and
 * keeps the same sprite name. It refreshes the class through ResolutionSelector and loads
 * "Atlasses/<name><class>Data/data" from Resources. If that fails it tries the mapped "@768"
 * build, and if neither loads it leaves the sprite as it is.
 */
using System;
using UnityEngine;

// Detect resolution and change data collection if it needs
[AddComponentMenu("MG Core/Graphics/SpriteCollectionSwitcher")]
public class SpriteCollectionSwitcher : MonoBehaviour
{

    public string CollectionName = string.Empty;

    public bool forBackground;
    private bool isSwitch;

    public SpriteCollectionSwitcher(){
    }

    void Start()
    {
        if (!isSwitch) Switch();
    }

    public void Switch()
    {
        ResolutionSelector.ChoiceResolution();

        string pathResolution = PlayerPrefs.GetString("deviceResolution");
        // The "@320" class, or an empty collection name, keeps the sprite's current collection.
        if (!pathResolution.Equals("@320") && CollectionName != string.Empty)
        {
            pathResolution = CorrectionDeviceResolution(pathResolution);
            string collectionPath = "Atlasses/" + CollectionName + pathResolution + "Data/data";

            tk2dSpriteCollectionData spriteCollection = (tk2dSpriteCollectionData)Resources.Load(collectionPath, typeof(tk2dSpriteCollectionData));

            if (spriteCollection == null)
            {
                collectionPath = "Atlasses/" + CollectionName + CorrectionDeviceResolution("@768") + "Data/data";
                spriteCollection = (tk2dSpriteCollectionData)Resources.Load(collectionPath, typeof(tk2dSpriteCollectionData));
                if (spriteCollection == null)
                {
                    return;
                }
            }
            // The name is read before the switch, which puts sprite 0 in place, and is then looked
            // up in the new collection.
            string spriteName = SpriteUtils.getSpriteName(gameObject);
            GetComponent<tk2dSprite>().SwitchCollectionAndSprite(spriteCollection, 0);        
            GetComponent<tk2dSprite>().spriteId = GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
        }
        isSwitch = true;
    }

   

    private string CorrectionDeviceResolution(string deviceResolution)
    {
        // Background sprites use the exact class; all others map "@768" and "@1536" down to
        // "@640".
        if (forBackground)
        {
            return deviceResolution;
        }

        if (deviceResolution.Equals("@768"))
        {
            return "@640";
        }
        if (deviceResolution.Equals("@1536"))
        {
            return "@640";
        }
        return deviceResolution;

    }
}
