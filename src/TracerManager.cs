using UnityEngine;

/// <summary>
/// Holds how many shot tracers the range shows.
/// </summary>
public class TracerManager : MonoBehaviour
{
    public enum TRACER_AMOUNT
    {
        NONE,
        ONE,
        FIVE,
        FIFTY
    }

    private static TracerManager _instance = null;
    public static TracerManager instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject("TracerManager").AddComponent<TracerManager>();
            }
            return _instance;
        }
    }

    public TRACER_AMOUNT tracerAmount = TRACER_AMOUNT.FIFTY;

    void Awake()
    {
        _instance = this;
    }

    public void ChangeTracerDisplay(TRACER_AMOUNT amount)
    {
        tracerAmount = amount;
    }
}
