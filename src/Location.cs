/*
 * Starts the device location service in a coroutine and waits for it to leave the Initializing
 * state. It waits at most MaxWaitInSeconds seconds.
 */
using UnityEngine;
using System.Collections;

public class Location : MonoBehaviour {

    int LocationID;

    public int MaxWaitInSeconds = 20;

    public void GetLocation()
    {
        StartCoroutine(DeviceLocation(locationInfo => {}));
        
    }
  

	// Use this for initialization
	void Start ()
    {
           
	}

    IEnumerator DeviceLocation(System.Action<LocationInfo> locationInfo)
    {
        // If the user has disabled location, the service is not started.
        if (!Input.location.isEnabledByUser)
        {
            
        }
        else
        {
            // Start service before querying location
            Input.location.Start();

            // Wait until service initializes
            int maxWait = MaxWaitInSeconds;
            // The loop checks once per second, so with the default of 20 it gives up after about
            // 20 seconds.
            while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
            {
                yield return new WaitForSeconds(1);
                maxWait--;
            }
        }

      
    }
}
