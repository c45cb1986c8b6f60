/// <summary>
/// Raises the static ClearCallback event for its subscribers, and does nothing when none are
/// attached.
/// </summary>
public static class MonoSingletonUtility
{
    public static event EventDelegate.Callback ClearCallback = null;

    public static void ClearSingletons()
    {
        if (ClearCallback != null)
        {
            ClearCallback();
        }
    }
}
