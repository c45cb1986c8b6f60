using System.Collections;
using DalviRel.Security.Win;
using UnityEngine;
using DalviRel.Security;
using Security;

/// <summary>
/// 
/// This script acts as the system messaging facilitator
/// for Windows based level loads using events.  Each possible
/// menu item load has an associated function in this library.
/// 
/// </summary>

public class LoadLvls : MonoBehaviour
{
	/// <summary>
	/// Set just before VerifyESN, because LoadLevel uses it to choose the game mode.
	/// </summary>
	ESN_LOCKED_LEVELS locked_Level;
	
	private enum ESN_LOCKED_LEVELS
	{ 
        NONE,
		PRACTICE,
        LONG_DRIVE,
        CLOSEST_TO_PIN,
		TARGET_PRACTICE,
	}


	public void Load ( string name )
	{
		Application.LoadLevel( name );
	}

    public void LoadPracticeLevel()
	{
        // Without a checked license the user gets the connectivity warning, before membership is
        // looked at.
        if (!SecurityWrapperService.Wrapper.IsLicenseChecked)
        {
            ShowDeviceConnectivityWarning();
            return;
        }

        // test membership to see if user has access to this feature
        if (MembershipManager.GetAccess(FeatureFlags.PRACTICE))
        {
		    locked_Level = ESN_LOCKED_LEVELS.PRACTICE;
		    VerifyESN();
        }
        else
        {
            // Raise upgrade required window to inform user.
            MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>().buttonPractice.gameObject, 3.0f);
        }
	}

    public void LoadChallengeSelector()
    {
        if (!SecurityWrapperService.Wrapper.IsLicenseChecked)
        {
            ShowDeviceConnectivityWarning();
            return;
        }

        // test membership to see if user has access to this feature
        if (MembershipManager.GetAccess(FeatureFlags.CHALLENGES))
        {
            // Launch Challenge Selection panel here !!!

            MainMenu mainMenu = CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>();

            GameObject practicechallengepanel = mainMenu.practiceChallengePanel;
            if (practicechallengepanel != null)
            {
                NGUITools.SetActive(practicechallengepanel, false);
            }

            GameObject challengepanel = mainMenu.challengesPanel;
            if (challengepanel != null)
            {
                NGUITools.SetActive(challengepanel, true);
            }
        }
        else
        {
            // Raise upgrade required window to inform user.
            MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>().buttonChallenges.gameObject, 3.0f);
        }
    }
    
	public void LoadLongDrivChallenge()
	{
        // test membership to see if user has access to this feature
        if (MembershipManager.GetAccess(FeatureFlags.CHALLENGE_LONG_DRIVE))
        {
		    locked_Level = ESN_LOCKED_LEVELS.LONG_DRIVE;
		    VerifyESN();
        }
        else
        {
            // Raise upgrade required window to inform user.
            MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>().buttonChallengeLongDrive.gameObject, 3.0f);
        }
	}

    public void LoadTargetPracticeChallenge()
    {
        // test membership to see if user has access to this feature
        if (MembershipManager.GetAccess(FeatureFlags.CHALLENGE_TARGET))
        {
            locked_Level = ESN_LOCKED_LEVELS.TARGET_PRACTICE;
            VerifyESN();
        }
        else
        {
            // Raise upgrade required window to inform user.
            MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>().buttonChallengeTargetPractice.gameObject, 3.0f);
        }
    }

    public void LoadClosestToPinChallenge()
    {
        // test membership to see if user has access to this feature
        if (MembershipManager.GetAccess(FeatureFlags.CHALLENGE_CLOSEST_TO_PIN))
        {
            locked_Level = ESN_LOCKED_LEVELS.CLOSEST_TO_PIN;
            VerifyESN();
        }
        else
        {
            // Raise upgrade required window to inform user.
            MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>().buttonChallengeClosestToPin.gameObject, 3.0f);
        }
    }

    private void VerifyESN()
    {
        // A level loads only when the device is Connected and the license has been checked.
        // Anything else shows the warning.
        if (((int)ConnectedStatus.Instance.currentState == (int)ConnectedStatus.BOX_CONNECTION_STATE.CONNECTED) && SecurityWrapperService.Wrapper.IsLicenseChecked )
        {
            // The account is created before the scene changes.
            ApplicationDataManager.instance.CreateSkyTrakAccount();
            LoadLevel();
        }
        else
        {
            ShowDeviceConnectivityWarning();
        }	
    }


    private void ShowDeviceConnectivityWarning()
    {
        UILabel connectivityUserFeedback = CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>().connectivityUserFeedback;
        connectivityUserFeedback.gameObject.SetActive(true);
        connectivityUserFeedback.text = "Please Verify Device Connectivity";
        // Stops an earlier hide timer, so the label always stays visible for the full 5 seconds
        // after the latest warning.
        StopAllCoroutines();
        StartCoroutine(HideObjectThrough(5.0f, connectivityUserFeedback.gameObject));
    }

    private IEnumerator HideObjectThrough(float seconds, GameObject go)
    {
        yield return new WaitForSeconds(seconds);
        go.SetActive(false);
    }

	void LoadLevel()
	{
        // Clears the UI data before the scene changes.
        MonoSingleton<UIData>.Singleton.ClearAll();

		// NONE has no case, so nothing loads for it. Every mode uses the same scene, and only
		// practice sets ChallengePanelValue to false.
		switch( locked_Level  )
		{
		case ESN_LOCKED_LEVELS.PRACTICE:
			CGameSelectManager.instance.SetGameModePractice();
			CGameSelectManager.ChallengePanelValue = false;
			Load ("OLD_DrivingRange_Mountain");
			break;
		case ESN_LOCKED_LEVELS.CLOSEST_TO_PIN:
			CGameSelectManager.instance.SetGameModeClosestToPin();
			CGameSelectManager.ChallengePanelValue = true;
			Load ("OLD_DrivingRange_Mountain");
			break;
		case ESN_LOCKED_LEVELS.LONG_DRIVE:
			CGameSelectManager.instance.SetGameModeLongDrive();
			CGameSelectManager.ChallengePanelValue = true;
			Load ("OLD_DrivingRange_Mountain");
			break;	
		case ESN_LOCKED_LEVELS.TARGET_PRACTICE:
			CGameSelectManager.instance.SetGameModeTarget();
			CGameSelectManager.ChallengePanelValue = true;
			Load ("OLD_DrivingRange_Mountain");
			break;
		}
	}

    public void LoadProfileLevel()
    {
        Application.LoadLevel("Profile");
    }

    public void LoadWiFiConfig()
    {
        Application.LoadLevel("WiFi Config");
    }
}
