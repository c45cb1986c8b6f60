/*
 * Keeps a left/right toggle in step with the player's saved handedness. On enable it hooks up both
 * callbacks, then, if the data manager exists, sets the toggle from the stored value and runs the
 * matching handler. Each handler writes its side back as the lefty flag.
 */
using UnityEngine;

public class HandnessToggle : MonoBehaviour
{
    public Toggle           handToggle;

    void OnEnable()
    {
        handToggle.onToggleLeftDelegate     = OnToggleLeft;
        handToggle.onToggleRightDelegate    = OnToggleRight;

        if (VerifyProfileNotNull())
        {
            if(ApplicationDataManager.instance.GetPlayerHandednessIsLefty())
            {
                handToggle.SetState(Toggle.STATE.LEFT);
                // Calling the handler here saves again the value just read.
                OnToggleLeft();
            }
            else
            {
                handToggle.SetState(Toggle.STATE.RIGHT);
                OnToggleRight();
            }
        }

    }


    void OnToggleLeft()
    {
        if (VerifyProfileNotNull())
        {
            ApplicationDataManager.instance.SetPlayerHandednessIsLefty(true);
        }
    }

    void OnToggleRight()
    {
        if (VerifyProfileNotNull())
        {
            ApplicationDataManager.instance.SetPlayerHandednessIsLefty(false);
        }
    }

    bool VerifyProfileNotNull()
    {
        if (ApplicationDataManager.instance != null)
            return true;

        return false;
    }
}
