using UnityEngine;
using DalviRel.Security.Win;

/// <summary>
/// Game-scene access to the launch monitor (the device SDK's wrapper).
/// </summary>
public class CSimulationManager : MonoBehaviour
{
    private static CSimulationManager _instance = null;
    public static CSimulationManager instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject("CSimulationManager").AddComponent<CSimulationManager>();
            }
            return _instance;
        }
    }

    public SecurityWrapper SecurityWrapper
    {
        get { return SecurityWrapper.Instance; }
    }

    void Awake()
    {
        _instance = this;
    }
}
