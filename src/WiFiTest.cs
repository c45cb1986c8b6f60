/*
 * Sends Wi-Fi settings to the device from UI buttons: router credentials, a switch to access-point
 * mode and a serial request. It also toggles between two panels.
 */
using UnityEngine;
using DalviRel.Security;
using DalviRel.Security.Win;

public class WiFiTest : MonoBehaviour
{
	SecurityWrapper _securityWrapper;

	public UILabel router;
	public UILabel pass;

	public GameObject connectedMain;
	public GameObject connectedBridgedConfig;

	public void Connect()
	{
		RIPEErrType currentErr = RIPEErrType.RIPEErrTypeNone;
		// The label texts go in as network name and password with the infrastructure network type;
		// the returned error is not inspected.
		_securityWrapper.ConnectWiFi(router.text,pass.text,(int)WifiNetworkTypes.WIFI_NETWORK_INFRASTRUCTURE,out currentErr);
	}

	public void Back()
	{
		Application.LoadLevel("Main");
	}
	
	// Use this for initialization
	void Start () 
	{	
		// Connect, SwitchToDirectMode and TestSerial use this cached wrapper, so they depend on
		// Start having run.
		_securityWrapper = SecurityWrapper.Instance;
	}
	
	// Update is called once per frame
	public void Update () 
	{
	}

	public void SwitchToConfigBridgedMode()
	{
		connectedBridgedConfig.SetActive(true);
		connectedMain.SetActive(false);
	}

	public void Cancel()
	{
		connectedBridgedConfig.SetActive(false);
		connectedMain.SetActive(true);
	}

	public void SwitchToDirectMode()
	{
		RIPEErrType currentErr = RIPEErrType.RIPEErrTypeNone;
		_securityWrapper.ConnectAP(out currentErr);
	}

	public void TestSerial()
	{
		_securityWrapper.GetSerial();
	}
}
