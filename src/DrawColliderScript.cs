using UnityEngine;

/// <summary>
/// Draws the outline of the object's collider bounds every frame while the debug GUI is on.
/// </summary>
public class DrawColliderScript : BaseBehaviour
{
    void Update()
    {
        if (!GameConstants.SHOW_DEBUG_GUI || null == collider)
        {
            return;
        }
        Bounds bounds = collider.bounds;
        // Corner number c takes max on x, y, z where its bits 1, 2, 4 are set; an edge joins two
        // corners that differ in one bit.
        for (int corner = 0; corner < 8; corner++)
        {
            for (int axisBit = 1; axisBit < 8; axisBit <<= 1)
            {
                if ((corner & axisBit) != 0)
                {
                    continue;
                }
                Debug.DrawLine(cornerOfBounds(bounds, corner), cornerOfBounds(bounds, corner | axisBit), Color.green);
            }
        }
    }

    private Vector3 cornerOfBounds(Bounds bounds, int corner)
    {
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;
        return new Vector3((corner & 1) != 0 ? max.x : min.x, (corner & 2) != 0 ? max.y : min.y, (corner & 4) != 0 ? max.z : min.z);
    }
}
