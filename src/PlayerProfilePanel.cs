/*
 * Refreshes the profile panel's labels each time it is enabled, using the login state and current
 * player profile held by ApplicationDataManager.
 */
using UnityEngine;

public class PlayerProfilePanel : MonoBehaviour
{
    public UILabel logOutButtonLabel;
    public UILabel userNameLabel;
    public UILabel weatherLocation;

    private static string sLogOut = "LOG OUT";
    private static string sLogIn = "LOG IN";
    private static string sDefaultName = "UNREGISTERED\nUSER";
    private static string sDefaultLocation = "LOCATION";
    // Use this for initialization
    void Start()
    { 
    }

    // Update is called once per frame
    void Update()
    { 
    }   

    /// <summary>
    /// Runs on every activation, so the labels pick up logins and logouts that happened while the
    /// panel was hidden.
    /// </summary>
    void OnEnable()
    {
        if (!ApplicationDataManager.instance.isUserLoggedIn)
        {
            logOutButtonLabel.text = sLogIn;
            userNameLabel.text = sDefaultName;
            weatherLocation.text = sDefaultLocation;
        }
        else
        {
            logOutButtonLabel.text = sLogOut;
		    // With no current profile, the name and location labels keep whatever text they last
		    // showed.
		    if (ApplicationDataManager.instance.currentPlayerProfile != null)
		    {
			    string userName = ApplicationDataManager.instance.currentPlayerProfile.firstName;
			    // The first name is tried first and then the user name; if both are null or
			    // whitespace, a fixed error text is shown.
			    if (userName == null || userName.Trim() == string.Empty) {
				    userName = ApplicationDataManager.instance.currentPlayerProfile.skyGolfUserName;
                    if (userName == null || userName.Trim() == string.Empty) {
                        Debug.Log("User name returned blank.");
                        userName = "Error getting name from DB.";
                    }
			    }
			    userNameLabel.text = userName.ToUpper();

                // A blank or whitespace-only location falls back to the default text, and both
                // outcomes are shown upper-cased.
                string wl = ApplicationDataManager.instance.WeatherLocationText.Trim();
                if (wl == string.Empty)
                {
                    wl = sDefaultLocation;
                }
			    weatherLocation.text = wl.ToUpper();
		    }
        }
    }

}
