/*
 * Once at start, if the resolution class stored in PlayerPrefs is "@768" or "@1536", multiplies
 * the local x and/or y of each listed object by a fixed factor, which pulls it toward its parent's
 * origin.
 */
using System;
using UnityEngine;

[AddComponentMenu("MG Core/Graphics/Normalize Position")]
public class NormalizePosition : MonoBehaviour
{

    public GameObject[] objects;

    public bool normalizeY;

    public bool normalizeX;

    /// <summary>
    /// Factor for local y; 0.88 moves an object at y 100 to 88.
    /// </summary>
    public float normalizeIndexY = 0.88f;

    /// <summary>
    /// Factor for local x, used in the same way as the y factor.
    /// </summary>
    public float normalizeIndexX = 0.87f;

    public NormalizePosition()
    {
    }

    void Start()
    {
        // The key is set by ResolutionSelector; for any other value, or none, no object moves.
        if (PlayerPrefs.GetString("deviceResolution").Equals("@768") || PlayerPrefs.GetString("deviceResolution").Equals("@1536"))
        {
            for (int i = 0; i < objects.Length; i++)
            {
                // Each flag scales only its own axis, z never changes, and with both flags off
                // objects are left as they are.
                if (normalizeX && normalizeY)
                {
                    objects[i].transform.localPosition = new Vector3(objects[i].transform.localPosition.x * normalizeIndexX,
                                                                 objects[i].transform.localPosition.y * normalizeIndexY,
                                                                objects[i].transform.localPosition.z);
                }
                else if (normalizeY)
                {
                    objects[i].transform.localPosition = new Vector3( objects[i].transform.localPosition.x,
                                                                 objects[i].transform.localPosition.y * normalizeIndexY,
                                                                objects[i].transform.localPosition.z);
                }
                else if (normalizeX)
                {
                    objects[i].transform.localPosition = new Vector3(objects[i].transform.localPosition.x * normalizeIndexX,
                                                                  objects[i].transform.localPosition.y,
                                                                 objects[i].transform.localPosition.z);
                }
            }
        }
    }
}
