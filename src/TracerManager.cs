/// <summary>
/// Holds how many shot tracers the range shows.
/// </summary>
public class TracerManager : MonoSingleton<TracerManager>
{
    public enum TRACER_AMOUNT
    {
        NONE,
        ONE,
        FIVE,
        FIFTY
    }

    public static TracerManager instance
    {
        get { return Singleton; }
    }

    public TRACER_AMOUNT tracerAmount = TRACER_AMOUNT.FIFTY;

    public void ChangeTracerDisplay(TRACER_AMOUNT amount)
    {
        tracerAmount = amount;
    }
}
