// Stand-in for NGUI's NGUITools and NGUIMath: adding cloned children, destroying, activating; no rotation or projection.
using UnityEngine;

public static class NGUITools
{
    public static float soundVolume { get; set; } = 1f;

    /// <summary>A new empty child of parent, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A clone of prefab (keeping the prefab's name) under parent (a root when parent is null) with a reset local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null) return AddChild(parent);
        GameObject go = (GameObject)EngineHost.Clone(prefab, parent == null ? null : parent.transform);
        go.name = prefab.name;
        if (parent != null)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Detaches a GameObject, then destroys it at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go && go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    /// <summary>Sizes the object's BoxCollider to its widget.</summary>
    public static void UpdateWidgetCollider(GameObject go)
    {
        if (go == null) return;
        BoxCollider box = go.Get(typeof(BoxCollider)) as BoxCollider;
        UIWidget w = go.Get(typeof(UIWidget)) as UIWidget;
        if (box != null && w != null) box.size = new Vector3(w.width, w.height, 0);
    }
}

public static class NGUIMath
{
    /// <summary>Cameras map points unchanged, so this is the world point in the local space of relativeTo's parent.</summary>
    public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
    {
        if (relativeTo == null || relativeTo.parent == null) return worldPos;
        return relativeTo.parent.InverseTransformPoint(worldPos);
    }
}
