using UnityEngine;
using DalviRel.Security.Win;

/// <summary>
/// The device connection screens. They stay up until the box is connected, then hand control
/// back to whoever opened them: the dashboard or the device registration.
/// </summary>
public class ConnectionScreensNew : MonoBehaviour
{
    enum CALLER
    {
        NONE,
        DASHBOARD,
        REGISTRATION
    }

    CALLER mCaller = CALLER.NONE;

    public void ActivateFromDashboard()
    {
        Activate(CALLER.DASHBOARD);
    }

    public void ActivateFromRegistration()
    {
        Activate(CALLER.REGISTRATION);
    }

    void Activate(CALLER caller)
    {
        mCaller = caller;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (mCaller == CALLER.NONE || !SecurityWrapper.Instance.IsConnected)
        {
            return;
        }

        CALLER caller = mCaller;
        mCaller = CALLER.NONE;
        gameObject.SetActive(false);

        if (caller == CALLER.DASHBOARD)
        {
            CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").SetActive(true);
        }
        else
        {
            UIRegistration.Instance().UICALL_ReturnToDeviceRegistration();
        }
    }
}
