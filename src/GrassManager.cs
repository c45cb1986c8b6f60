using UnityEngine;

/// <summary>
/// Holds the ground condition of the range ("NORMAL", "SOFT", "FIRM", or empty when none is allowed).
/// </summary>
public class GrassManager : MonoBehaviour
{
    private static GrassManager _instance = null;
    public static GrassManager instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject("GrassManager").AddComponent<GrassManager>();
            }
            return _instance;
        }
    }

    public string groundCondition = "NORMAL";

    void Awake()
    {
        _instance = this;
    }

    public void ChangeMaterial(string condition)
    {
        groundCondition = condition;
    }
}
