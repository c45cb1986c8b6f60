using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds each player's score for the current challenge and ranks the players by it: inches
/// (closest to pin) rank lowest first, yards and points highest first.
/// </summary>
public class CGameScoreCard : MonoSingleton<CGameScoreCard>
{
    public enum POINTS_TYPE
    {
        YARDS,
        POINTS,
        INCHES
    }

    public static CGameScoreCard instance
    {
        get { return Singleton; }
    }

    public POINTS_TYPE pointsType = POINTS_TYPE.YARDS;

    private List<string> players = new List<string>();
    private List<int> scores = new List<int>();

    public void SetPlayerScore(string playerName, int score)
    {
        int i = players.IndexOf(playerName);
        if (i < 0)
        {
            players.Add(playerName);
            scores.Add(score);
        }
        else
        {
            scores[i] = score;
        }
    }

    /// <summary>
    /// Place 1 is the winner; a place nobody holds gives an empty name.
    /// </summary>
    public string GetPlayerNameAtLeaderboardPlace(int place)
    {
        // OrderBy is stable, so equal scores keep the order the players were entered in.
        List<int> order = Enumerable.Range(0, players.Count)
            .OrderBy(i => pointsType == POINTS_TYPE.INCHES ? scores[i] : -(long)scores[i]).ToList();
        if (place < 1 || place > order.Count)
        {
            return string.Empty;
        }
        return players[order[place - 1]];
    }
}
