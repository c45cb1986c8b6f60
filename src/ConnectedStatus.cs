/*
 * Keeps a box connection state by turning integer ping codes into enum values, which other code
 * reads through the static Instance and currentState. Start registers GetPing as the ping callback
 * on the SecurityWrapper singleton, so state changes only after Start has run.
 */
using UnityEngine;
using DalviRel.Security.Win;

public class ConnectedStatus : MonoBehaviour
{
    public enum BOX_CONNECTION_STATE
    {
        CONNECTED,
        DISCONNECTED,
        SEARCHING,
        UPDATING,
        LICENSE_CHECKING,
        LICENSE_CHECK_FAILED
    }

    private SecurityWrapper _securityWrapper;
    /// <summary>
    /// State stays DISCONNECTED until the first ping arrives.
    /// </summary>
    private BOX_CONNECTION_STATE state = BOX_CONNECTION_STATE.DISCONNECTED;
    private BOX_CONNECTION_STATE oldState = BOX_CONNECTION_STATE.DISCONNECTED;

    private static ConnectedStatus instance = null;
    public static ConnectedStatus Instance
    {
        get { return instance; }
    }

    public BOX_CONNECTION_STATE currentState
    {
        get { return state; }
    }

    void Awake()
    {
        // Only the first object to wake becomes Instance; later ones stay alive but are not
        // reachable through it.
        if (instance == null)
            instance = this;
    }

    private void Start()
    {
        _securityWrapper = SecurityWrapper.Instance;

        _securityWrapper.RecievePingAction = GetPing;

    }

    private void OnMmsDataStartCheck()
    {
    }

    public void GetPing(int value)
    {
        // Codes not listed leave state unchanged; 0 and 27 both give DISCONNECTED.
        switch (value)
        {
            case 0:
                state = BOX_CONNECTION_STATE.DISCONNECTED;
                break;
            case 28:
                // With no wrapper, code 28 leaves the previous state in place.
                if(SecurityWrapper.Instance == null){ break; }
                // For example, code 28 gives LICENSE_CHECKING before the license is checked and
                // CONNECTED after.
                if(SecurityWrapper.Instance.IsLicenseChecked)
                    state = BOX_CONNECTION_STATE.CONNECTED;
                else
                    state = BOX_CONNECTION_STATE.LICENSE_CHECKING;
                break;
            case 27:
                state = BOX_CONNECTION_STATE.DISCONNECTED;
                break;
            case 39:
                state = BOX_CONNECTION_STATE.UPDATING;
                break;
            case 40:
                state = BOX_CONNECTION_STATE.SEARCHING;
                break;
        }
    }

    public bool IsInApMode()
    {
        // Relies on _securityWrapper, which is set in Start, so this needs Start to have run
        // first.
        return _securityWrapper.IsBoxInApMode;
    }

    private void forceReverification()
    {
    }


}
