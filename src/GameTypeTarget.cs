/// <summary>
/// Target-practice challenge; only its difficulty levels are part of this client.
/// </summary>
public class GameTypeTarget
{
    public enum TARGET_DIFFICULTY
    {
        EASY = 0,
        MEDIUM,
        HARD
    }
}
