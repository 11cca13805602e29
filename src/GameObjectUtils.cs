using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for objects of the scene: finding children by name, showing and hiding, layers,
/// alpha and colour, labels, shaders and textures, scale, position and rotation. Also called as
/// extension methods. Where a search takes a flag, true means that inactive children (and what
/// lies under them) are searched too.
/// </summary>
public static class GameObjectUtils
{
    //--------------------------------------
    // Children
    //--------------------------------------

    /// <summary>
    /// A direct child of that name, active or not; null when there is none.
    /// </summary>
    public static GameObject childByName(this GameObject parent, string name)
    {
        Transform child = childByName(parent.transform, name);
        return null != child ? child.gameObject : null;
    }

    public static Transform childByName(this Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    public static GameObject firstChildInObject(this GameObject parent, bool includeInactive = false)
    {
        foreach (Transform child in parent.transform)
        {
            if (includeInactive || child.gameObject.activeSelf)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    public static Transform firstChildInObject(this Transform parent)
    {
        foreach (Transform child in parent)
        {
            return child;
        }
        return null;
    }

    /// <summary>
    /// The first descendant of that name, searched depth first; null when there is none.
    /// </summary>
    public static GameObject recursiveChildByName(this GameObject parent, string name, bool includeInactive = true)
    {
        Transform child = recursiveChildByName(parent.transform, name, includeInactive);
        return null != child ? child.gameObject : null;
    }

    public static Transform recursiveChildByName(this Transform parent, string name, bool includeInactive = true)
    {
        foreach (GameObject child in descendants(parent, includeInactive))
        {
            if (child.name == name)
            {
                return child.transform;
            }
        }
        return null;
    }

    public static GameObject[] recursiveChildsByName(this GameObject parent, string name, bool includeInactive)
    {
        return descendants(parent.transform, includeInactive).FindAll(child => child.name == name).ToArray();
    }

    public static GameObject[] recursiveChildsContainsName(this GameObject parent, string part, bool includeInactive)
    {
        return descendants(parent.transform, includeInactive).FindAll(child => child.name.Contains(part)).ToArray();
    }

    /// <summary>
    /// The camera on the object or on the nearest of its parents, else the main camera.
    /// </summary>
    public static Camera findCameraByObject(this Transform t)
    {
        for (Transform node = t; null != node; node = node.parent)
        {
            Camera camera = node.GetComponent<Camera>();
            if (null != camera)
            {
                return camera;
            }
        }
        return Camera.main;
    }

    //--------------------------------------
    // Active state, layer, static flag
    //--------------------------------------

    public static void setActive(this GameObject go, bool value)
    {
        go.SetActive(value);
    }

    public static void setActive(this Transform t, bool value)
    {
        t.gameObject.SetActive(value);
    }

    /// <summary>
    /// Sets the object and every object under it.
    /// </summary>
    public static void setActiveRecursevly(this GameObject go, bool value)
    {
        foreach (GameObject item in hierarchy(go))
        {
            item.SetActive(value);
        }
    }

    public static void setActiveRecursevly(this GameObject[] gos, bool value)
    {
        foreach (GameObject go in gos)
        {
            setActiveRecursevly(go, value);
        }
    }

    public static void setActiveRecursevly(this Transform t, bool value)
    {
        setActiveRecursevly(t.gameObject, value);
    }

    public static void setLayerRecursevly(this GameObject go, int layer)
    {
        foreach (GameObject item in hierarchy(go))
        {
            item.layer = layer;
        }
    }

    public static void setIsStatisRecursevly(this Transform t, bool value)
    {
        foreach (GameObject item in hierarchy(t.gameObject))
        {
            item.isStatic = value;
        }
    }

    //--------------------------------------
    // Colour and alpha
    //--------------------------------------

    /// <summary>
    /// The colour of the object's sprite, label, widget or material, in that order; white when
    /// it has none of them.
    /// </summary>
    public static Color getColor(this GameObject go)
    {
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        if (null != sprite)
        {
            return sprite.color;
        }
        tk2dTextMesh label = go.GetComponent<tk2dTextMesh>();
        if (null != label)
        {
            return label.color;
        }
        UIWidget widget = go.GetComponent<UIWidget>();
        if (null != widget)
        {
            return widget.color;
        }
        Renderer renderer = go.renderer;
        if (null != renderer && null != renderer.sharedMaterial)
        {
            return renderer.material.color;
        }
        return Color.white;
    }

    /// <summary>
    /// Colours the first of the object's sprite, label, widget or materials.
    /// </summary>
    public static void setColor(this GameObject go, Color color)
    {
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        tk2dTextMesh label = go.GetComponent<tk2dTextMesh>();
        UIWidget widget = go.GetComponent<UIWidget>();
        if (null != sprite)
        {
            sprite.color = color;
        }
        else if (null != label)
        {
            label.color = color;
        }
        else if (null != widget)
        {
            widget.color = color;
        }
        else if (null != go.renderer)
        {
            foreach (Material material in go.renderer.materials)
            {
                material.color = color;
            }
        }
    }

    /// <summary>
    /// Sets the alpha of the object and of every object under it, keeping their colours.
    /// </summary>
    public static void setAlpha(this GameObject go, float alpha)
    {
        foreach (GameObject item in hierarchy(go))
        {
            Color color = getColor(item);
            color.a = alpha;
            setColor(item, color);
        }
    }

    //--------------------------------------
    // Labels
    //--------------------------------------

    public static void setText(this GameObject go, string text)
    {
        tk2dTextMesh label = go.GetComponent<tk2dTextMesh>();
        if (null != label)
        {
            setText(label, text);
            return;
        }
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (null != mesh)
        {
            mesh.text = text;
        }
    }

    public static void setText(this tk2dTextMesh label, string text)
    {
        label.text = text;
        label.Commit();
    }

    public static string getText(this GameObject go)
    {
        tk2dTextMesh label = go.GetComponent<tk2dTextMesh>();
        if (null != label)
        {
            return label.text;
        }
        TextMesh mesh = go.GetComponent<TextMesh>();
        return null != mesh ? mesh.text : string.Empty;
    }

    //--------------------------------------
    // Shaders and textures
    //--------------------------------------

    public static void setShader(this GameObject go, Shader shader)
    {
        foreach (Material material in materials(go, -1))
        {
            material.shader = shader;
        }
    }

    /// <summary>
    /// Only the renderers on objects of that layer.
    /// </summary>
    public static void setShaderForLayer(this GameObject go, Shader shader, int layer)
    {
        foreach (Material material in materials(go, layer))
        {
            material.shader = shader;
        }
    }

    public static void setTexture(this GameObject go, Texture2D texture)
    {
        setTexture(go, texture, new string[0]);
    }

    /// <summary>
    /// Every material but those named in exceptMaterialNames (names of the renderer's own copies,
    /// such as "HeadChunks (Instance)") gets the texture.
    /// </summary>
    public static void setTexture(this GameObject go, Texture2D texture, string[] exceptMaterialNames)
    {
        foreach (Material material in materials(go, -1))
        {
            if (Array.IndexOf(exceptMaterialNames, material.name) < 0)
            {
                material.mainTexture = texture;
            }
        }
    }

    public static void setTextureForMaterialContainsName(this GameObject go, Texture2D texture, string materialNamePart)
    {
        foreach (Material material in materials(go, -1))
        {
            if (material.name.Contains(materialNamePart))
            {
                material.mainTexture = texture;
            }
        }
    }

    //--------------------------------------
    // Scale
    //--------------------------------------

    public static void setScale(this GameObject go, float scale)
    {
        go.transform.localScale = new Vector3(scale, scale, scale);
    }

    public static void setMulScale(this GameObject go, float factor)
    {
        go.transform.localScale = go.transform.localScale * factor;
    }

    public static void setXScale(this GameObject go, float x)
    {
        setXScale(go.transform, x);
    }

    public static void setXScale(this Transform t, float x)
    {
        Vector3 scale = t.localScale;
        scale.x = x;
        t.localScale = scale;
    }

    public static void setYScale(this GameObject go, float y)
    {
        Vector3 scale = go.transform.localScale;
        scale.y = y;
        go.transform.localScale = scale;
    }

    //--------------------------------------
    // Position and rotation
    //--------------------------------------

    public static void setXPosition(this GameObject go, float x)
    {
        Vector3 position = go.transform.position;
        position.x = x;
        go.transform.position = position;
    }

    public static void setYPosition(this GameObject go, float y)
    {
        Vector3 position = go.transform.position;
        position.y = y;
        go.transform.position = position;
    }

    public static void setZPosition(this GameObject go, float z)
    {
        Vector3 position = go.transform.position;
        position.z = z;
        go.transform.position = position;
    }

    public static void setLocalXPosition(this GameObject go, float x)
    {
        Vector3 position = go.transform.localPosition;
        position.x = x;
        go.transform.localPosition = position;
    }

    public static void setLocalYPosition(this GameObject go, float y)
    {
        setLocalYPosition(go.transform, y);
    }

    public static void setLocalYPosition(this Transform t, float y)
    {
        Vector3 position = t.localPosition;
        position.y = y;
        t.localPosition = position;
    }

    /// <summary>
    /// Puts the object at a fraction of the screen (the longer side is the width) as its camera
    /// sees it, keeping its depth.
    /// </summary>
    public static void updatePositionByObject(this Transform t, float xPercent, float yPercent)
    {
        Camera camera = findCameraByObject(t);
        float width = Math.Max(Screen.width, Screen.height);
        float height = Math.Min(Screen.width, Screen.height);
        Vector3 position = camera.ScreenToWorldPoint(new Vector3(width * xPercent, height * yPercent, 0));
        position.z = t.position.z;
        t.position = position;
    }

    public static void setRotate(this GameObject go, Vector3 eulerAngles)
    {
        go.transform.localEulerAngles = eulerAngles;
    }

    /// <summary>
    /// Turns every direct child to the same local angles.
    /// </summary>
    public static void setChildRotate(this Transform t, Vector3 eulerAngles)
    {
        foreach (Transform child in t)
        {
            child.localEulerAngles = eulerAngles;
        }
    }

    //--------------------------------------
    // Walking the hierarchy
    //--------------------------------------

    /// <summary>
    /// Everything under parent, depth first; without includeInactive an inactive child is left
    /// out with all it holds.
    /// </summary>
    private static List<GameObject> descendants(Transform parent, bool includeInactive)
    {
        List<GameObject> result = new List<GameObject>();
        foreach (Transform child in parent)
        {
            if (!includeInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            result.Add(child.gameObject);
            result.AddRange(descendants(child, includeInactive));
        }
        return result;
    }

    private static List<GameObject> hierarchy(GameObject go)
    {
        List<GameObject> result = descendants(go.transform, true);
        result.Insert(0, go);
        return result;
    }

    /// <summary>
    /// The renderers' own materials in the hierarchy, of the given layer only unless it is -1.
    /// </summary>
    private static List<Material> materials(GameObject go, int layer)
    {
        List<Material> result = new List<Material>();
        foreach (GameObject item in hierarchy(go))
        {
            if (null == item.renderer || (layer != -1 && item.layer != layer))
            {
                continue;
            }
            result.AddRange(item.renderer.materials);
        }
        return result;
    }
}
