/*
 * Drives the main menu. Each time it is enabled, it shows either the challenges panel or the
 * practice panel based on a static flag. It also grays out every feature button the membership
 * lacks access to, and repeats that check whenever the membership event fires until the menu is
 * disabled. Start hides the connection screens and shows the device-registration debug object only
 * while the virtual debug device is active.
 */
using UnityEngine;
using DalviRel.Security;

public class MainMenu : MonoBehaviour
{
	public ConnectionScreensNew connectionScreens;
	public GameObject practiceChallengePanel;
	public GameObject challengesPanel;
	public GameObject DebugOpenDeviceRegistration;
	
	public ButtonSwitchColor 	buttonPractice;
	public ButtonSwitchColor 	buttonChallenges;
	public ButtonSwitchColor 	buttonChallengeLongDrive;
	public ButtonSwitchColor 	buttonChallengeTargetPractice;
	public ButtonSwitchColor 	buttonChallengeClosestToPin;
	public ButtonSwitchColor 	buttonProfile;
	public UILabel connectivityUserFeedback;

	// Use this for initialization
	void Start()
	{
		connectionScreens.gameObject.SetActive(false);
		
		DebugOpenDeviceRegistration.SetActive( DebugVirtualDevice.instance.isActive );
	}
	
	void OnEnable()
	{
		LoadCorrectPanel();
		
		// Subscribing here and unsubscribing in OnDisable stops a hidden menu from reacting; the
		// immediate call below catches access changes made while it was disabled.
		MembershipManager.OnMMSUpdated += SetGrayingOutForFeatureButtons;
		SetGrayingOutForFeatureButtons();
	}
	
	void OnDisable()
	{
		MembershipManager.OnMMSUpdated -= SetGrayingOutForFeatureButtons;
	}
	
	void SetGrayingOutForFeatureButtons()
	{
		buttonPractice.SetIsGrayedOut(!MembershipManager.GetAccess(FeatureFlags.Free_Play));
		buttonChallenges.SetIsGrayedOut(!MembershipManager.GetAccess(FeatureFlags.Challenges));
		buttonChallengeLongDrive.SetIsGrayedOut(!MembershipManager.GetAccess(FeatureFlags.Challenge_Long_Drive));
		buttonChallengeTargetPractice.SetIsGrayedOut(!MembershipManager.GetAccess(FeatureFlags.Challenge_Target_Practice));
		buttonChallengeClosestToPin.SetIsGrayedOut(!MembershipManager.GetAccess(FeatureFlags.Challenge_Closest_To_Pin));
		buttonProfile.SetIsGrayedOut(!MembershipManager.GetAccess(FeatureFlags.Player_Profile_Access));
	}
	
	public void LoadCorrectPanel()
	{
	    if (CGameSelectManager.ChallengePanelValue)
	    { 
	        practiceChallengePanel.SetActive(false);
	        challengesPanel.SetActive(true); 
	    }
	    else 
	    { 
	        challengesPanel.SetActive(false);
	        practiceChallengePanel.SetActive(true); 
	    } 
	}
	
	
	public void ActivateConnectionFromDashboard()
	{
		connectionScreens.ActivateFromDashboard();
		// Deactivating this object runs OnDisable, which drops the membership subscription.
		gameObject.SetActive(false);
	}
}
