/*
 * Shows one of three sync indicators (synced, not synced, or searching with a spinning wheel) and
 * re-evaluates which one on each pass of a CKitchenTimer. SetSyncDisplay reads offline mode, login
 * state, internet verification and the sync-complete flag to pick an indicator. Pending offline
 * shots then override the choice to not synced, unless searching is showing. Each Display method
 * acts only when its object is inactive, turning all three off before enabling its own.
 */
using UnityEngine;

public class SyncStatusUI : MonoBehaviour {
    public GameObject syncedObject;
    public GameObject notSyncedObject;
    public GameObject searchingforDataObject;

    public GameObject spinWheel;

    /// <summary>
    /// Built on the first TurnOffAllObjects call from the three indicator objects.
    /// </summary>
    System.Collections.Generic.List<GameObject> toggleObjects;
    CKitchenTimer throttleTimer;

    void Update()
    {
        // Created on the first Update with 0.5 and reset each time it finishes, so SetSyncDisplay
        // runs once per timer pass.
        if (throttleTimer == null)
        {
            throttleTimer = new CKitchenTimer(0.5f);
        }

        if(searchingforDataObject.activeInHierarchy)
        {
            // −360 times the frame time is one full turn per second, e.g. −6 degrees at 60 frames
            // a second.
            float deltaAngle = -360;
            deltaAngle = deltaAngle * Time.deltaTime;
            spinWheel.transform.Rotate(Vector3.forward, deltaAngle);
        }

        throttleTimer.UpdateDeltaTime();
        if (throttleTimer.isDone)
        {
            throttleTimer.Reset();
            SetSyncDisplay();
        }

        // When every indicator is off, the display is re-evaluated this frame instead of waiting
        // for the timer.
        if (!syncedObject.activeInHierarchy && !notSyncedObject.activeInHierarchy && !searchingforDataObject.activeInHierarchy)
        {
            Debug.Log("ALL OBJECTS ARE OFF");

            SetSyncDisplay();
        }
    }

    void TurnOffAllObjects()
    {
        if (toggleObjects == null)
        {
            toggleObjects = new System.Collections.Generic.List<GameObject>();
            toggleObjects.Add(syncedObject);
            toggleObjects.Add(notSyncedObject);
            toggleObjects.Add(searchingforDataObject);
        }
        
        foreach (GameObject t in toggleObjects)
        {
            t.SetActive(false);
        }
    }

    void DisplaySynced()
    {
        if(syncedObject.activeInHierarchy == false)
        {
            TurnOffAllObjects();
            syncedObject.SetActive(true);   
        }
    }

    void DisplayNotSynced()
    {
        if (notSyncedObject.activeInHierarchy == false)
        {
            Debug.Log("Switch not S");
            TurnOffAllObjects();
            notSyncedObject.SetActive(true);
        }
    }


    void DisplaySearchSync()
    {
        if (searchingforDataObject.activeInHierarchy == false)
        {
            Debug.Log("Switch Search S");
            // Resets the wheel so each search display starts from angle zero.
            spinWheel.transform.localEulerAngles = Vector3.zero;
            TurnOffAllObjects();
            searchingforDataObject.SetActive(true);
        }
    }


    void SetSyncDisplay()
    {
        if (ApplicationDataManager.instance.isOfflineMode 
            || (ApplicationDataManager.instance.isUserLoggedIn == false) 
            || NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.NETWORKS_UNAVAILABLE)
        {
            DisplayNotSynced();
            return;
        }
        else if(NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.VERIFIED_ONLINE)
        {
            if (SessionAndActivityManager.instance.isSyncFromServerComplete)
            {
                DisplaySynced();
            }
            else
            {
                DisplaySearchSync();
            }
        }
        else
        {
            // A state that is neither unavailable nor verified online shows not synced, unless it
            // is the enum's default value, which leaves the display unchanged.
            if (NetworkInternetVerification.instance.VerifyInternetAvailability() != default(NetworkInternetVerification.NET_STATES))
            {
                DisplayNotSynced();
            }
        }

        // Runs after the checks above, so pending offline shots turn synced into not synced, but
        // never interrupt searching.
        if (DBManager.Instance().CheckForOfflineShots() && !searchingforDataObject.activeInHierarchy)
        {
            Debug.Log("Not Synced");
            DisplayNotSynced();
        }
    }
}
