/*
 * Runs the login screen, which is shown instead of the "Main_UI" dashboard. Start skips straight
 * to the dashboard when a user is already logged in. If a remembered user name exists, Start loads
 * it with its stored hash so FixedUpdate can try an auto login. Manual logins either go online
 * through User, whose answer comes back in RespondToSessionGUID_Callback, or offline by checking
 * the local database and comparing the stored hash. Once the profile is built, FixedUpdate or the
 * offline path calls LoginComplete, which sets the logged-in status, starts a session and swaps
 * the screens.
 */
using System;
using System.Diagnostics;
using System.Security;
using UnityEngine;

public class LoginManager : MonoBehaviour
{
    // Constants ------------------------------------------------
    private const string sError_NoNetwork = "Username and password cannot be verified.\nPlease check your network and try again.";
	private const string sError_BlankData = "Username or password empty.\nPlease fill in Username and Password before submitting.";
	private const string sError_CredentialsFailed = "Username and password were invalid.\nPlease check your username and password and try again.";
    private const string sError_UserNotInDB = "Username did not match previously logged in users.\nPlease log in online through this app at least once.";
    private const string sError_AutoLoginNotSupported = "Network not found.  Auto Login requires an internet connection to work.\n Either verify you have a valid internet connection or provide your password for Offline Login.";
    private const string sError_GUIDEmpty = "Unknown Error, Data returned NULL";

    /// <summary>
    /// This is a per-user key prefix: the hash for the name "bob" is kept under
    /// "hashedPassword_bob".
    /// </summary>
    public const string sES2HashedPass = "hashedPassword_";
    private const string sES2_REMEMBER_ME = "RememberMe";
    private const string sES2_AUTO_LOGIN = "AutoLogin";

    // GUI --------------------------------------------------
    public UIInput userNameField;
	public UIInput passwordField;
    public UIToggle rememberMe;
    private string selviZo360UserName;
	private string selviZo360PassWord;
    private string hashedPassWord;

	public UIButton buttonSubmitCredentials;
    public UIButton buttonForgotPassword;
    public UIButton buttonCreateAccount;
    public UIButton buttonRegisterLater;
    

	public UISprite userNameErrorBG;
	public UISprite passwordErrorBG;
	public UILabel userNamePasswordErrorString;

    private GameObject dashboard;
    /// <summary>
    /// Set in Start when a remembered name exists. It stays set while the network is still
    /// WAITING_TO_VERIFY, so the auto login is retried on each FixedUpdate.
    /// </summary>
    private bool attemptAutoLogin;
    /// <summary>
    /// Set when an online request goes out and cleared only in RespondToSessionGUID_Callback. While
    /// it is set, submit clicks are ignored.
    /// </summary>
    private bool authenticationWaiting;

    private bool interfaceEnabled = true;

    // Monobehaviors --------------------------------------

	void Awake ()
    {
        NetworkInternetVerification verification = NetworkInternetVerification.instance;
    }

	void Start () 
	{
        dashboard = CManagerTrackedGameObjects.instance.FindGameObject("Main_UI");
        ClearAuthenticationError();
        // The dashboard is hidden first, so only one of the two screens shows on either path
        // below.
        dashboard.SetActive(false);

        //skip the login if we are logged in already
        if (ApplicationDataManager.instance.isUserLoggedIn)
        {
            gameObject.SetActive(false);
            dashboard.SetActive(true);
            return;
        }

        //auto login check
        if (ES2.Exists(sES2_REMEMBER_ME))
        {
            attemptAutoLogin = true;
            userNameField.value = ES2.Load<string>(sES2_REMEMBER_ME);
            rememberMe.value = true;

            selviZo360UserName = userNameField.value.Trim();
            // Stays empty if no hash was ever saved for this name.
            hashedPassWord = string.Empty;
            if(ES2.Exists(sES2HashedPass + selviZo360UserName))
            {
                hashedPassWord = ES2.Load<string>(sES2HashedPass + selviZo360UserName);
            }
        }
    }

    void FixedUpdate()
    {
        if (attemptAutoLogin)
        {
            AttemptAutoLogin();
        }

        // Finishes a login once the profile is built but the user is not yet marked logged in. It
        // picks up the online callback and offline auto-login paths, which only call
        // BuildPlayerProfile.
        if (ApplicationDataManager.instance.isProfileFinishedBuilding &&
            !ApplicationDataManager.instance.isUserLoggedIn)
        {
            LoginComplete();
        }
    }

    public void UICALL_CreateAccount()
    {
        UIRegistration.Instance().AccountRegistrationStart(gameObject);
    }

    public void UICALL_ForgotPassword()
    {
        UIRegistration.Instance().ForgotPassWordStart(gameObject);
    }

    public void AttemptAutoLogin() {
        
        // Only VERIFIED_ONLINE counts as online. Any state other than WAITING_TO_VERIFY falls
        // through to the offline branch.
        bool isOnline = NetworkInternetVerification.instance.VerifyInternetAvailability()== NetworkInternetVerification.NET_STATES.VERIFIED_ONLINE;

        if(!isOnline && NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.WAITING_TO_VERIFY)
        { //still waiting to see
            return;
        }

        if (isOnline)
        {
            AuthenticationError(false, string.Empty);
            // Auto login sends the saved hash instead of a password.
            authenticationWaiting = true;

            //user name and hashed password are all we need for auto login, because we already proved the hash match before

            User.instance.AuthenticateUserHash(selviZo360UserName, hashedPassWord);
        }
        else
        {
            //Do the data match database requirements?
            if (DBManager.Instance().SearchForUserBySelviZoUserName(ref selviZo360UserName))
            {
                // The name is passed by ref, so it now holds whatever the search left in it.
                // Offline auto login needs only that the name is found in the local database.
                ApplicationDataManager.instance.SetOfflineModeTo(true);
                ApplicationDataManager.instance.BuildPlayerProfile(selviZo360UserName);
            }
            else
            {

                //authentication error
                AuthenticationError(true, sError_UserNotInDB);
            }
        }

        // Reached by both the online and the offline branch, so auto login runs at most once after
        // the network state is known.
        attemptAutoLogin = false;
    }

    // UI CALLS --------------------------------------------------
	public void UICALL_SubmitCredentials()
	{
        if (authenticationWaiting)
            return;

        ClearAuthenticationError();
		// In debug mode the typed fields are replaced by the debug credentials, and the web check
		// is skipped further down.
		if (UserAuthenticationDebugManager.Instance.DoNotUseWebAuthentication)
		{
			userNameField.value = UserAuthenticationDebugManager.Instance.UserName;
			passwordField.value = UserAuthenticationDebugManager.Instance.UserPassword;
		}

		selviZo360UserName = userNameField.value.Trim();
		// Both values are trimmed, so input made only of spaces counts as blank.
		selviZo360PassWord = passwordField.value.Trim();

		//do the data match the requirements?
		if (selviZo360UserName == string.Empty || selviZo360PassWord == string.Empty)
        {
			AuthenticationError(true, sError_BlankData);
			return;
		}
		else if (UserAuthenticationDebugManager.Instance.DoNotUseWebAuthentication)//also if the debug mode is on, then we don't want to do webauth
		{
            ApplicationDataManager.instance.SetOfflineModeTo(true);
            ApplicationDataManager.instance.BuildPlayerProfile(selviZo360UserName);
            // The debug and offline paths finish the login here directly, instead of waiting for
            // FixedUpdate.
            LoginComplete();
            return;
		}
        else if (NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.VERIFIED_ONLINE)
        {
			AuthenticationError(false, string.Empty);
            authenticationWaiting = true;
            User.instance.AuthenticateUser(selviZo360UserName, selviZo360PassWord);
        }
        else
        {
			//Do the data match database requirements?
			if (DBManager.Instance().SearchForUserBySelviZoUserName(ref selviZo360UserName))
			{
                string hashedPassword = string.Empty;
                // The typed password is hashed and compared with the hash saved by an earlier
                // successful online login for this name. If nothing is saved, dbHashedPass stays
                // empty.
                hashedPassword = User.instance.ConvertPasswordToHash(selviZo360PassWord);

                string dbHashedPass = string.Empty;
                if(ES2.Exists(sES2HashedPass + selviZo360UserName))
                {
                    dbHashedPass = ES2.Load<string>(sES2HashedPass + selviZo360UserName);
                }


                //Do the passwords match the requirements?
                if (dbHashedPass == hashedPassword)
                {
                    ApplicationDataManager.instance.SetOfflineModeTo(true);
                    ApplicationDataManager.instance.BuildPlayerProfile(selviZo360UserName);
                    LoginComplete();
                }
                else
                {
                    //bad password
                    AuthenticationError(true, sError_CredentialsFailed);
                }
            }
            else
            {
				//authentication error
				AuthenticationError(true, sError_UserNotInDB);
			}
		}
	}

    // Allow the the user to skip the login in the next GUI click.
    public void UICALL_RegisterLater()
    {
        // Shows the dashboard in offline mode without setting the logged-in status or starting a
        // session.
        ApplicationDataManager.instance.SetOfflineModeTo(true);
        gameObject.SetActive(false);
        dashboard.SetActive(true);
    }

    // Helper Functions ----------------------------------------------
    private void ClearAuthenticationError()
    {
		AuthenticationError(false, string.Empty);
    }

	private void AuthenticationError( bool iserror, string errorMessage )
    {
		// One flag shows or hides both red backgrounds and the message together.
		userNameErrorBG.gameObject.SetActive(iserror);
		passwordErrorBG.gameObject.SetActive(iserror);
		userNamePasswordErrorString.text = errorMessage;
		userNamePasswordErrorString.gameObject.SetActive(iserror);
    }

    public void RespondToSessionGUID_Callback(string sessionGUID) 
	{
		// A reply holding "ERROR" is split on ':'. For example, "ERROR:Bad login" logs "Bad
		// login", while the user sees the general credentials message.
		if (sessionGUID.Length > 0) //its a GUID
		{
			if (sessionGUID.Contains("ERROR")) //API returned an error flag
			{
				string[] splitResult = sessionGUID.Split(':');
				string errorMessage = splitResult[1];
				AuthenticationError(true, sError_CredentialsFailed);
				UnityEngine.Debug.Log(errorMessage);
			}
			else //handle a correct response
			{
                //store hashed password
                string hashedPassword = string.Empty;
                // An auto login has no typed password, so the hash loaded in Start is saved again.
                // A manual login saves a fresh hash of the typed password.
                if (string.IsNullOrEmpty(selviZo360PassWord))
                {
                    hashedPassword = hashedPassWord;
                }
                else
                {
                    hashedPassword = User.instance.ConvertPasswordToHash(selviZo360PassWord);
                }

                // This saved hash is what later offline logins compare against and what auto login
                // sends.
                ES2.Save(hashedPassword, sES2HashedPass + selviZo360UserName);

                //now store off all the valid session data
                ApplicationDataManager.instance.UpdateSessionIDFromAPI(sessionGUID);
                ApplicationDataManager.instance.SetOfflineModeTo(false);
                SessionAndActivityManager.instance.ResetServerForDataSyncLockout();
                // LoginComplete is not called here. FixedUpdate calls it once profile building
                // reports finished.
                ApplicationDataManager.instance.BuildPlayerProfile(selviZo360UserName);
            }
		}
		else
		{
			AuthenticationError(true, sError_GUIDEmpty);
		}

        // Cleared on every path, error or not, so the submit button works again.
        authenticationWaiting = false;
	}

    private void LoginComplete()
    {
        // The name is remembered last, after the screens have been swapped.
        ApplicationDataManager.instance.SetUserLoggedInStatus(true);
        ApplicationDataManager.instance.StartSession();
        gameObject.SetActive(false);
        dashboard.SetActive(true);
        RememberMeOnLogin();
    }

    public void DoLogOut()
    {
        //remove these two values first if exists for auto login
        if (ES2.Exists("CurrentSessionID"))
            ES2.Delete("CurrentSessionID");
        if (ES2.Exists("OfflineMode"))
            ES2.Delete("OfflineMode");

        //tell the app we are logged out
        ApplicationDataManager.instance.SetUserLoggedInStatus(false);

        //clean out all the data we previously had access to
        DBManager.Instance().CreateDb();

        // The login screen is shown again for a fresh login.
        gameObject.SetActive(true);
        dashboard.gameObject.SetActive(false);
    }

    /// <summary>
    /// The name is saved only if the box is ticked at login time. The stored hash is kept either
    /// way.
    /// </summary>
    private void RememberMeOnLogin()
    {
        if (rememberMe.value)
        {
            ES2.Save(userNameField.value, sES2_REMEMBER_ME);
        }
    }

    public void UICALL_RememberMe()
    {
        // Unticking deletes the remembered name at once, so the next Start skips auto login.
        // Ticking saves nothing until the next successful login.
        if (!rememberMe.value)
        {
            ES2.Delete(sES2_REMEMBER_ME);
        }
    }
}
