using UnityEngine;

/// <summary>
/// Closest-to-pin challenge: holds the tee the player picked and whether the player is ready to hit.
/// </summary>
public class GameTypeClosestToPin : MonoBehaviour
{
    public enum TEE
    {
        FORWARD,
        MIDDLE,
        CHAMPIONSHIP
    }

    public TEE tee = TEE.MIDDLE;
    public bool isPlayerReadyForShot;

    public void MoveTeeForward()
    {
        tee = TEE.FORWARD;
    }

    public void MoveTeeMiddle()
    {
        tee = TEE.MIDDLE;
    }

    public void MoveTeeChampionship()
    {
        tee = TEE.CHAMPIONSHIP;
    }

    public void SetPlayerReadyForShot(bool ready)
    {
        isPlayerReadyForShot = ready;
    }
}
