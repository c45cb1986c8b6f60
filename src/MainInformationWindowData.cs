/*
 * Manages one modal information window, shown either with free text or with one of five preset
 * codes whose header, body and button label come from parallel dictionaries. While the window is
 * hidden, Update opens a firmware-upgrade notice or a licence-failure notice, and it closes the
 * firmware notice once the device reconnects. The MMS and licence callbacks open and close
 * progress notices. Show calls are ignored while the window is already visible, so the first
 * caller wins until Hide runs.
 */
using System.Collections.Generic;
using DalviRel.Security;
using UnityEngine;

[System.Serializable]
public class MainInformationWindowData
{
	// Header texts, set in code
	private readonly Dictionary<ErrorWarningCodes, string> _header= new Dictionary<ErrorWarningCodes, string>
	{
		{ErrorWarningCodes.DeviceUnavailable, "device unavailable"},
	    {ErrorWarningCodes.WriteFailed, "write failed, device corrupted, contact support"},
		{ErrorWarningCodes.SDKIsBlocked, "sdk is blocked"},
		{ErrorWarningCodes.BatteryLow, "LOW BATTERY"},
        {ErrorWarningCodes.LicensingCheck, "Checking..."},
	};
	
	private readonly Dictionary<ErrorWarningCodes, string> _infoText = new Dictionary<ErrorWarningCodes, string>
	{
		{ErrorWarningCodes.DeviceUnavailable, "device unavailable! text"},
		{ErrorWarningCodes.WriteFailed, "write failed, device corrupted, contact support! text"},
		{ErrorWarningCodes.SDKIsBlocked, "sdk is blocked! text"},
		{ErrorWarningCodes.BatteryLow, "The battery in your device is critically low. It is recommended you charge your device now to prevent any loss of shot data."},
        {ErrorWarningCodes.LicensingCheck, "Please wait. Checking license."},
	};

	private readonly Dictionary<ErrorWarningCodes, string> _buttonLabel = new Dictionary<ErrorWarningCodes, string>
	{
		{ErrorWarningCodes.DeviceUnavailable, "try again"},
		{ErrorWarningCodes.WriteFailed, "change device"},
		{ErrorWarningCodes.SDKIsBlocked, "oops"},
		{ErrorWarningCodes.BatteryLow, "OK"},
        {ErrorWarningCodes.LicensingCheck, "Close"},
	};
	
	public bool UseThisWindow = false;

	public MainInformationWindowUI Ui;

	private bool _isHidden = true, _isDeviceConnected, _reconnecting;
	
	public MainInformationWindowData()
	{
	}
	
	public void Update()
	{
		if (Security.SecurityWrapperService.Wrapper == null) return;
		// If firmware is upgrading and the licence check has also failed, the first Show activates
		// the root, so the second call is skipped and the firmware notice is shown.
		if (_isHidden)
		{
		    if (Security.SecurityWrapperService.Instance.IsFWUpgrading)
		    {
		        Show("Please wait",
		            "UPDATING FIRMWARE - Please Wait while we upgrade your SkyTrak firmware. \nPlease do not turn off the unit or close the software during this time. \nYou will notice the SkyTrak unit reboot - after it reconnects in the software, your firmware has upgraded successfully.");
		        _reconnecting = true;
		    }

		    if (Security.SecurityWrapperService.Wrapper.IsLicenseCheckFailed)
		    {
		        Show("Oops!", "Something went wrong during the License Check. \n\n Please restart the unit and the application.");
		    }
		}
		else 
		{
			// Closes only the firmware notice: _reconnecting is set nowhere else and every Hide
			// clears it, so the licence-failure notice stays up.
			if (Security.SecurityWrapperService.Instance.IsDeviceConnected && Security.SecurityWrapperService.Wrapper.isMMSDataReady && _reconnecting && !Security.SecurityWrapperService.Instance.IsFWUpgrading)
			{
				Hide();
                _reconnecting = false;
            }
		}
	}
	
	public void Show(string header, string text, string buttonText = null)
	{
	    // This passes a fixed code, so the call is dropped while the window is visible, or if that
	    // code's value is negative.
	    if(IsNeedToShow(ErrorWarningCodes.DeviceUnavailable))
            return;

        _isHidden = false;
		
		Ui.Root.SetActive(true);
		
		// Set texts
		Ui.Header.text = header;

		Ui.Text.text = text;
		
		// Hide button, if there is no text
		if (string.IsNullOrEmpty(buttonText))
		{
			NGUITools.SetActive(Ui.ActionButton.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(Ui.ActionButton.gameObject, true);
			Ui.ButtonText.text = buttonText;
		}
	}

    public void Show(ErrorWarningCodes code)
    {
        if (IsNeedToShow(code))
            return;

        // A code missing from the three dictionaries makes the lookup throw KeyNotFoundException;
        // each of the five listed codes has an entry in all three.
        Show(_header[code], _infoText[code], _buttonLabel[code]);
    }
	
	public void Hide()
	{
		_isHidden = true;
		_reconnecting = false;
		Ui.Root.SetActive(false);
		// Besides clearing the firmware flag, Hide moves the origin transform back to the world
		// origin.
		Ui.Origin.position = Vector3.zero;
	}
	
	public void onClick(GameObject go)
	{
		Hide();
	}

    public void OnMMSDataStartCheck()
    {
        Debug.Log("Start MMS checking...");
        // This notice is shown without a button, so it stays up until OnMMSDataReady or another
        // Hide closes it.
        Show("Please wait", "Loading MMS...");
    }

    public void OnMMSDataReady()
    {
        Debug.Log("MMS data complete checking!");
        Hide();
    }

    public void OnLicenseStartCheck()
    {
        Debug.Log("Start License checking...");
        Show("Please wait", "Checking Licensing Files ...");
    }

    public void OnLicenseCheckCompleted(bool result)
    {
        Debug.Log("License checking completed - " + result);
        Hide();
    }

    private bool IsNeedToShow(ErrorWarningCodes code)
    {
        // Returns true to mean skip: either the window is already showing or the code's value is
        // negative.
        if (Ui.Root.activeSelf)
            return true;

        if ((int)code < 0)
            return true;

        return false;
    }
}
