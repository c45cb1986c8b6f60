using DalviRel.Security.Win;

/// <summary>
/// Game-scene access to the launch monitor (the device SDK's wrapper).
/// </summary>
public class CSimulationManager : MonoSingleton<CSimulationManager>
{
    public static CSimulationManager instance
    {
        get { return Singleton; }
    }

    public SecurityWrapper SecurityWrapper
    {
        get { return SecurityWrapper.Instance; }
    }
}
