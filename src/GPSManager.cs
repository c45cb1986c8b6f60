using UnityEngine;
using System.Collections;

public class GPSManager : MonoBehaviour {

    public float latitude;
    public float longitude;
    
    bool locationGo;
    private bool CheckLocation = true;
    int maxWait = 20;

    #region Lifecycle


    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
 

    }

    #region delegates


    //RIPE stuff NOT currently connected


    //Delegate handle events
    /// <summary>
    /// Handles event of successfully loading the ripe object
    /// </summary>
    public void handleRIPELoadSucceed()
    {
    }

    #endregion

    /// <summary>
    /// Delays starting the location service by the given number of seconds.
    /// </summary>
    IEnumerator Wait(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Debug.Log("wait end on location");
        Input.location.Start();
    }


    /// <summary>
    /// CheckLocation turns off after the first frame where locationGo is set and a profile exists,
    /// so this branch runs at most once.
    /// </summary>
    void LateUpdate()
    {
        if (CheckLocation && locationGo && ApplicationDataManager.instance.currentPlayerProfile != null)
        {
            CheckLocation = false;
        }
    }
    #endregion
}
