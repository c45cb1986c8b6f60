/*
 * Lazily created singleton whose single flag records whether the challenge panel should be shown.
 */
using UnityEngine;

public class MainMenuPanelManager
{
    private static MainMenuPanelManager _instance = null;
    public static MainMenuPanelManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainMenuPanelManager();
            }
            return _instance;
        }
    }

    public bool ChallengePanelValue = false;
}
