/// <summary>
/// Longest-drive challenge; only its difficulty levels are part of this client.
/// </summary>
public class GameTypeLongDrive
{
    public enum LONGDRIVE_DIFFICULTY
    {
        EASY = 0,
        MEDIUM,
        HARD
    }
}
