using System.Collections.Generic;
using UnityEngine;

public static class GameObjectEx
{
    /// <summary>
    /// A copy under parent (local pose kept), named like the sample.
    /// </summary>
    public static GameObject NewInstance(this GameObject sample, Transform parent = null)
    {
        var go = Object.Instantiate(sample, parent);
        go.name = sample.name;
        return go;
    }

    public static void Destory(this GameObject go)
    {
        if (go != null)
        {
            Object.Destroy(go);
        }
    }

    public static void SetActiveEx(this GameObject go, bool active)
    {
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void SetActiveEx(this List<GameObject> gos, bool active)
    {
        foreach (var go in gos)
        {
            go.SetActiveEx(active);
        }
    }

    /// <summary>
    /// Sets the layer on the object and all its children.
    /// </summary>
    public static void SetLayerEx(this GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetLayerEx(layer);
        }
    }
}

public static class TransformEx
{
    /// <summary>
    /// Destroys every child (at the end of the frame, as Destroy does).
    /// </summary>
    public static void ClearChild(this Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
