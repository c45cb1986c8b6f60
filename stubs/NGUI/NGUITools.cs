// Stand-in for NGUI's NGUITools: the helpers the scripts call (activation, child creation, components, destroy).
using UnityEngine;

public static class NGUITools
{
    // Like go.SetActive, but activating an object none of whose children is active activates them all too.
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state)
        {
            Transform t = go.transform;
            bool anyActive = false;
            for (int i = 0; i < t.childCount; i++) anyActive |= t.GetChild(i).gameObject.activeSelf;
            if (!anyActive)
            {
                for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(true);
            }
        }
        go.SetActive(state);
    }

    // Sets each child of go active or inactive; go itself stays as it is.
    public static void SetActiveChildren(GameObject go, bool state)
    {
        for (int i = 0; i < go.transform.childCount; i++) go.transform.GetChild(i).gameObject.SetActive(state);
    }

    // Instantiates the prefab under parent with zero local position and rotation and unit scale; null without a prefab.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? Object.Instantiate(prefab) as GameObject : null;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
        }
        return go;
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        return comp;
    }

    // A GameObject leaves its parent at once (so the parent's children no longer list it), then is destroyed at frame end.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
