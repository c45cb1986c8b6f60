/// <summary>
/// Holds the ground condition of the range ("NORMAL", "SOFT", "FIRM", or empty when none is allowed).
/// </summary>
public class GrassManager : MonoSingleton<GrassManager>
{
    public static GrassManager instance
    {
        get { return Singleton; }
    }

    public string groundCondition = "NORMAL";

    public void ChangeMaterial(string condition)
    {
        groundCondition = condition;
    }
}
