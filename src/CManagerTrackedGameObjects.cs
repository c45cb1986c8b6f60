using UnityEngine;

/// <summary>
/// Finds scene objects by name, inactive ones included (GameObject.Find sees active ones only).
/// </summary>
public class CManagerTrackedGameObjects
{
    private static readonly CManagerTrackedGameObjects _instance = new CManagerTrackedGameObjects();

    public static CManagerTrackedGameObjects instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The first live object with that name, or null; scene objects are listed before assets.
    /// </summary>
    public GameObject FindGameObject(string name)
    {
        foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
        {
            if (go != null && go.name == name)
            {
                return go;
            }
        }
        Debug.LogWarning("Tracked object not found: " + name);
        return null;
    }
}
