using UnityEngine;

/// <summary>
/// Keeps the game mode chosen in the main menu across the load of the game scene, and which main
/// menu panel to reopen afterwards. Lives on its own object that survives scene loads.
/// </summary>
public class CGameSelectManager : MonoBehaviour
{
    static CGameSelectManager _instance;

    CGameManager.GAME_RULES_TYPE mGameType = CGameManager.GAME_RULES_TYPE.PRACTICE;
    bool mChallengePanel;

    public static CGameSelectManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("CGameSelectManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<CGameSelectManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// True makes the main menu open on the challenges panel.
    /// </summary>
    public static bool ChallengePanelValue
    {
        get { return instance.mChallengePanel; }
        set { instance.mChallengePanel = value; }
    }

    public CGameManager.GAME_RULES_TYPE currentGameType
    {
        get { return mGameType; }
    }

    public void SetGameModePractice()
    {
        mGameType = CGameManager.GAME_RULES_TYPE.PRACTICE;
    }

    public void SetGameModeClosestToPin()
    {
        mGameType = CGameManager.GAME_RULES_TYPE.CLOSEST_TO_PIN;
    }

    public void SetGameModeLongDrive()
    {
        mGameType = CGameManager.GAME_RULES_TYPE.LONG_DRIVE;
    }

    public void SetGameModeTarget()
    {
        mGameType = CGameManager.GAME_RULES_TYPE.BULLSEYE;
    }
}
