using UnityEngine;

/// <summary>
/// Game-scene manager: reports the mode chosen before the scene loaded and holds the play camera
/// and shutdown requests it is given. The round loop is not part of this client.
/// </summary>
public class CGameManager : MonoBehaviour
{
    public enum GAME_RULES_TYPE
    {
        PRACTICE,
        BULLSEYE,
        CLOSEST_TO_PIN,
        LONG_DRIVE
    }

    private static CGameManager _instance = null;
    public static CGameManager instance
    {
        get { return _instance; }
    }

    public CGolfCamera.CAMERA_BEHAVIOR playCamera;
    public bool playCameraAtPlayer;
    public bool shutdownRequested;
    public bool restartRequested;

    public GAME_RULES_TYPE currentGameType
    {
        get { return CGameSelectManager.instance.currentGameType; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void SetupPlayCamera(CGolfCamera.CAMERA_BEHAVIOR behavior, bool atPlayer)
    {
        playCamera = behavior;
        playCameraAtPlayer = atPlayer;
    }

    /// <summary>
    /// True restarts the session (Reset), false leaves it (Exit).
    /// </summary>
    public void RequestShutdown(bool restart)
    {
        shutdownRequested = true;
        restartRequested = restart;
    }
}
