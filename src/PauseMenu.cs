using UnityEngine;

/// <summary>
/// The practice pause menu; the HUD's right anchor hides while it is open.
/// </summary>
public class PauseMenu : MonoBehaviour
{
}
