/*
 * Drives the account registration, forgot and reset password, and device registration screens. A
 * step counter over SCREEN_ORDER decides which registration panel MoveScreen shows. Each switch
 * first hides every panel in the allScreens list built in Start, so only one stays visible. Field
 * checks gate each step, and the outcomes of the account, password-reset and device requests are
 * handled in AccountCreated, ResetPasswordReturned, RegisterDeviceDone and
 * RegisterDeviceDoneTryAgain. A single instance set in Awake lets popup items report country
 * changes, and a 30-second coroutine sends the user to the connection screens when device
 * registration keeps failing offline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DalviRel.Security.Win;

public class UIRegistration : MonoBehaviour
{
    private SecurityWrapper _securityWrapper;
    private LoginManager loginManager;
    private MainMenu mainMenu;

    /// <summary>
    /// As ints these are MIN 0, CALLER 1, REG_1 2 through REG_5 6 and MAX 7; MIN and MAX are only
    /// bounds and have no panel.
    /// </summary>
    private enum SCREEN_ORDER
    {
        MIN,
        CALLER,
        REG_1,
        REG_2,
        REG_3,
        REG_4,
        REG_5,
        MAX
    }

    /// <summary>
    /// Screen that opened the flow, set by ForgotPassWordStart or AccountRegistrationStart; it is
    /// shown again for the CALLER step and on cancel, so one of those methods must run first.
    /// </summary>
    GameObject callingScreen;

    /// <summary>
    /// Current SCREEN_ORDER position as an int, changed by MoveForward and MoveBackward and set
    /// directly when device registration is opened.
    /// </summary>
    int screenIterator;

    // ----- REGISTRATION -----
    // Screen 01
    public UIInput FirstName;
    public UIInput LastName;
    public UIInput Telephone;
    public UIInput Email;
    public UIPopupList WhereFindUs;
    public UIToggle Male;
    public UIToggle Female;
    public UIToggle leftHandToggle;
    public UIToggle rightHandToggle;
    // Screen 02
    public UIInput Address1;
    public UIInput Address2;
    public UIInput City;
    public UIPopupList Country;
    public UIInput State;
    public UIInput Zip;
    public UIToggle TOS;
    // Screen 03
    public UILabel EmailUsernameReg;
    public UIButton EmailUsernameRegReturnToReg1;
    public UIInput RegistrationPassword;
    public UIInput RegistrationPasswordRetype;
    // Screen 05
    public UILabel DeviceCode;

    // Issue #429
    public UILabel SkipDeviceRegistration;

	// GUI STUFF
    private Color normalTextColor = Color.white;
    private Color ErrorTextColor = Color.white;
    // Error Checking
    public GameObject FNameError;
    public GameObject LNameError;
    public GameObject EmailError;
    public UILabel FnameCaprion;
    public UILabel FnameText;
    public UILabel LnameCaption;
    public UILabel LnameText;
    public UILabel EmailCaption;
    public UILabel EmailText;
    //
    public GameObject Address1Error;
    public GameObject CityError;
    public GameObject CountryError;
    public GameObject StateError;
    public GameObject ZipError;
    public GameObject StateDisabled;
    public GameObject ZipDisabled;
    public UILabel AddressTextError;
    public UILabel AddressCaptionError;
    public UILabel CityTextError;
    public UILabel CityCaptionError;
    public UILabel CountryTextError;
    public UILabel CountryCaptionError;
    public UILabel StateTextError;
    public UILabel StateCaptiextError;
    public UILabel ZipTextError;
    public UILabel ZipCaptionError;
    //
    public GameObject UsernameEmailError;
    public GameObject PasswordRetypeError1;
    public GameObject PasswordRetypeError2;
    public UILabel UsernameErrorText;
    public UILabel UsernameErrorCaption;
    public UILabel PasswordRetypeCaption1;
    public UILabel PasswordRetypeCaption2;
    public UILabel PasswordRetypeCaption3;
    public UILabel PasswordRetypeCaption4;
    //
    public GameObject TOSError;

    //
    // DEVICE REGISTRATION STEP 2
    public GameObject Loader;
    public GameObject CheckMark;

    //
    public UILabel AlreadyRegisteredLabel;
    public UILabel RegistrationSuccessfulLabel;
    public UIButton ChangeDeviceAloneButton;
    public UIButton ChangeDeviceDoneButton;
    public UIButton DoneButton;

    //
    public GameObject ResetPasswordError;
    public UILabel ResetPasswordCaption;
    public UILabel ResetPasswordTest;
    public UIInput ResetPasswordEmail;
    public UILabel PasswordSentLabel;

    //
    public GameObject ForgotPassword_1;
    public GameObject ForgotPassword_2;
    //
    public GameObject Registration_1;
    public GameObject Registration_2;
    public GameObject Registration_3;
    public GameObject Registration_4;
    public GameObject Registration_5;

    public GameObject ResetPassword_1;
    public GameObject ResetPassword_2;
    //
    public GameObject NoConnectionScreen;

    /// <summary>
    /// Every panel that TurnOffAllScreens hides; it is filled in Start, so Start must run before
    /// any screen change.
    /// </summary>
    private List<GameObject> allScreens;

    public ConnectionScreensNew connectionScreensObject;
    public bool BypassConnectionScreens;

    // ----- UI IMPLEMENTATION  -----
    private static UIRegistration instance;
    /// <summary>
    /// Returns the first UIRegistration to run Awake, or null before any has; later instances never
    /// replace it.
    /// </summary>
    public static UIRegistration Instance()
    {
        return instance;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // -------

    private bool debugSkipForward = false;
    void Start()
    {

        _securityWrapper = SecurityWrapper.Instance;

        // The main menu and login panels are found by their tracked names and added to allScreens,
        // so screen switches hide them too.
        mainMenu = CManagerTrackedGameObjects.instance.FindGameObject("Main_UI").GetComponent<MainMenu>();
        loginManager = CManagerTrackedGameObjects.instance.FindGameObject("Login").GetComponent<LoginManager>();
        allScreens = new List<GameObject>();
        allScreens.Add(loginManager.gameObject);
        allScreens.Add(mainMenu.gameObject);
        allScreens.Add(loginManager.gameObject);
        allScreens.Add(ForgotPassword_1);
        allScreens.Add(ForgotPassword_2);

        allScreens.Add(Registration_1);
        allScreens.Add(Registration_2);
        allScreens.Add(Registration_3);
        allScreens.Add(Registration_4);
        allScreens.Add(Registration_5);

        allScreens.Add(ResetPassword_1);
        allScreens.Add(ResetPassword_2);

        allScreens.Add(NoConnectionScreen);
        // The return-to-screen-1 button stays hidden until a failed account creation reports an
        // email problem.
        EmailUsernameRegReturnToReg1.gameObject.SetActive(false);
    }

    // Issue #534
    // If you cannot register the device after 30 seconds
    // we need to kick them back to the Connection screen
    // because their Internet or Wi-Fi is probably down    
    bool checkOnce = true;
    /// <summary>
    /// Waits 30 seconds, then sends the user to the connection screens if the network is still not
    /// verified, or otherwise retries RegisterDevice. Resetting checkOnce first lets a later failed
    /// attempt start a new wait.
    /// </summary>
    IEnumerator ConnectionCallBack()
    {
        yield return new WaitForSeconds(30f);
        Debug.Log("Kick back to connection screen");
        checkOnce = true;
        if (InternetReachabilityVerifier.Instance.status !=
            InternetReachabilityVerifier.Status.NetVerified)
        {
            TurnOffAllScreens();
            connectionScreensObject.ActivateFromRegistration();
        }
        else
        {
            RegisterDevice();
        }
    }


    private void TurnOffAllScreens()
    {
        foreach (GameObject go in allScreens)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Remembers the caller so UICALL_CancelForgotPassword can show it again.
    /// </summary>
    public void ForgotPassWordStart(GameObject caller)
    {
        callingScreen = caller;
        TurnOffAllScreens();
        ForgotPassword_1.SetActive(true);
    }
    public void UICALL_CancelForgotPassword()
    {
        TurnOffAllScreens();
        callingScreen.gameObject.SetActive(true);
    }

    /// <summary>
    /// With a verified connection or BypassConnectionScreens set, the counter is put at CALLER so
    /// MoveForward steps it to REG_1 and shows Registration_1; otherwise only the no-connection
    /// panel is shown.
    /// </summary>
    public void AccountRegistrationStart(GameObject caller)
    {
        callingScreen = caller;
        TurnOffAllScreens();


        if (NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.VERIFIED_ONLINE ||
            BypassConnectionScreens)
        {
            screenIterator = (int)SCREEN_ORDER.CALLER;
            MoveForward();
        }
        else
        {
            NoConnectionScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Registers only when the security wrapper reports a connection and reachability is
    /// NetVerified; if either check fails, every panel is hidden and the connection screens take
    /// over.
    /// </summary>
    public void CanRegisterDevice()
    {

        Debug.Log("CanRegisterDevice Connection Status: " + NetworkInternetVerification.instance.VerifyInternetAvailability());
        Debug.Log("CanRegisterDevice Internet Status: " + InternetReachabilityVerifier.Instance.status);
        if (_securityWrapper.IsConnected && InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified)
        {
            RegisterDevice();
        }
        else
        {
            Debug.Log("Kick back from CanRegisterDevice");
            TurnOffAllScreens();
            connectionScreensObject.ActivateFromRegistration();
        }
    }

    public void OpenDeviceRegistration()
    {
        TurnOffAllScreens();
        // this is called from Login - we don't know if connection is available
        screenIterator = 5;
        Registration_4.SetActive(true);

        CanRegisterDevice();
    }
    public void UICALL_OpenDeviceRegistration()
    {
        TurnOffAllScreens();
        // this is called from Login - we don't know if connection is available
        screenIterator = 5;
        Registration_4.SetActive(true);
    }
    public void UICALL_ReturnToDeviceRegistration()
    {
        TurnOffAllScreens();
        // 6 is REG_5, the panel shown here, so RegisterDevice finds it active and does not step
        // again.
        screenIterator = 6;
        Registration_5.SetActive(true);

        RegisterDevice();
    }
    public void RegisterDevice()
    {
        // Clears every status element so each attempt starts with only the spinner, which is
        // turned on below.
        RegisterResetElements();
        // Entered from REG_4 (counter 5), MoveForward shows REG_5; if the counter were already 6,
        // the MAX clamp keeps it at REG_5.
        if (Registration_5.activeInHierarchy == false)
        {
            TurnOffAllScreens();
            MoveForward();
        }
        string ESN = _securityWrapper.GetSerial();
        // The label shows the serial as read; when the wrapper returns its NoESN value, a random
        // debug ESN replaces it only for the request.
        DeviceCode.text = ESN;

        if (ESN == _securityWrapper.NoESN)
        {
            ESN = DebugVirtualDevice.instance.GetRandomESN();
        }

        // Needs a current player profile to supply the customer ID.
        Registration.instance.RegisterSkytrack(ESN,
            ApplicationDataManager.instance.currentPlayerProfile.customerID);
        Loader.SetActive(true);
    }
    /// <summary>
    /// On success, swaps the spinner for the check mark, success label and done button; on failure,
    /// shows the message and offers the skip option.
    /// </summary>
    public void RegisterDeviceDone(bool IsRegistered, string message)
    {
        if (IsRegistered)
        {
            CheckMark.SetActive(true);

            Loader.SetActive(false);
            DoneButton.gameObject.SetActive(true);
            RegistrationSuccessfulLabel.gameObject.SetActive(true);
            SkipDeviceRegistration.gameObject.SetActive(false);
        }
        else
        {
            AlreadyRegisteredLabel.gameObject.SetActive(true);
            AlreadyRegisteredLabel.text = message;
            Loader.SetActive(false);
            SkipDeviceRegistration.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Retries at once when the network is verified; otherwise checkOnce allows only one 30-second
    /// ConnectionCallBack wait at a time, however often this is called.
    /// </summary>
    public void RegisterDeviceDoneTryAgain(string message)
    {
        AlreadyRegisteredLabel.gameObject.SetActive(true);
        AlreadyRegisteredLabel.text = message;
        SkipDeviceRegistration.gameObject.SetActive(true);
        if (InternetReachabilityVerifier.Instance.status !=
            InternetReachabilityVerifier.Status.NetVerified)
        {
            // Kick back to the connection screen after a delay,
            // but only start the wait once
            if (checkOnce)
            {
                checkOnce = false;
                base.StartCoroutine(ConnectionCallBack());
            }

        }
        else
        {
            RegisterDevice();
        }
    }
    /// <summary>
    /// Leaves device registration by showing only the main menu.
    /// </summary>
    public void SkipResgisterDevice()
    {
        TurnOffAllScreens();
        mainMenu.gameObject.SetActive(true);
    }

    private void RegisterResetElements()
    {
        CheckMark.SetActive(false);
        Loader.SetActive(false);
        DoneButton.gameObject.SetActive(false);
        ChangeDeviceDoneButton.gameObject.SetActive(false);
        RegistrationSuccessfulLabel.gameObject.SetActive(false);
        SkipDeviceRegistration.gameObject.SetActive(false);
        AlreadyRegisteredLabel.gameObject.SetActive(false);
        ChangeDeviceAloneButton.gameObject.SetActive(false);
        SkipDeviceRegistration.gameObject.SetActive(false);
    }

    public void Registration1_Check()
    {
        // The error check returns true when something is wrong, so the step advances only on false
        // or when debugSkipForward is set.
        if (PersonalInfoScreen1_ErrorCheck() == false || debugSkipForward)
        {
            TurnOffAllScreens();
            MoveForward();
        }
    }
    public void Registration2_Check()
    {
        // STATE and Zip
        TOS.value = false;
        if (PersonalInfoScreen2_ErrorCheck() == false || debugSkipForward)
        {

            TurnOffAllScreens();
            MoveForward();
        }
    }
    /// <summary>
    /// Jumps straight to REG_1 and clears the username error state, for use after account creation
    /// rejected the email.
    /// </summary>
    public void UICALL_ReturnToRegistration1()
    {
        TurnOffAllScreens();
        screenIterator = (int)SCREEN_ORDER.REG_1;
        Registration_1.SetActive(true);

        UsernameEmailError.SetActive(false);
        EmailUsernameRegReturnToReg1.gameObject.SetActive(false);
        TOS.value = false;

    }

    // OFFLINE MODE FOR LEFTY
    public GameObject[] handnessToggleObjects;
    /// <summary>
    /// Shows or hides eight handedness objects by index: left shows 0 to 2 and 7, right shows 3 to
    /// 6, and neither shows 3 and 7, so the array needs at least eight entries. The choice is saved
    /// only when ApplicationDataManager.instance exists.
    /// </summary>
    public void SetHandness()
    {
        if (leftHandToggle.value == true)
        {
            if (ApplicationDataManager.instance != null)
            {
                ApplicationDataManager.instance.SetPlayerHandednessIsLefty(true);
            }
            handnessToggleObjects[0].SetActive(true);
            handnessToggleObjects[1].SetActive(true);
            handnessToggleObjects[2].SetActive(true);
            handnessToggleObjects[3].SetActive(false);
            handnessToggleObjects[4].SetActive(false);
            handnessToggleObjects[5].SetActive(false);
            handnessToggleObjects[6].SetActive(false);
            handnessToggleObjects[7].SetActive(true);

        }
        else if (rightHandToggle.value == true)
        {
            if (ApplicationDataManager.instance != null)
            {
                ApplicationDataManager.instance.SetPlayerHandednessIsLefty(false);
            }
            handnessToggleObjects[0].SetActive(false);
            handnessToggleObjects[1].SetActive(false);
            handnessToggleObjects[2].SetActive(false);
            handnessToggleObjects[3].SetActive(true);
            handnessToggleObjects[4].SetActive(true);
            handnessToggleObjects[5].SetActive(true);
            handnessToggleObjects[6].SetActive(true);
            handnessToggleObjects[7].SetActive(false);

        }
        else
        {
            handnessToggleObjects[0].SetActive(false);
            handnessToggleObjects[1].SetActive(false);
            handnessToggleObjects[2].SetActive(false);
            handnessToggleObjects[3].SetActive(true);
            handnessToggleObjects[4].SetActive(false);
            handnessToggleObjects[5].SetActive(false);
            handnessToggleObjects[6].SetActive(false);
            handnessToggleObjects[7].SetActive(true);
        }
    }

    /// <summary>
    /// Toggles both retype markers and sets the colour of all four captions together.
    /// </summary>
    private void PasswordRetypeError(bool iserror, Color textcolor)
    {
        PasswordRetypeError1.SetActive(iserror);
        PasswordRetypeError2.SetActive(iserror);
        PasswordRetypeCaption1.color = textcolor;
        PasswordRetypeCaption2.color = textcolor;
        PasswordRetypeCaption3.color = textcolor;
        PasswordRetypeCaption4.color = textcolor;
    }

    private bool PersonalInfoScreen1_ErrorCheck()
    {
        // Every marker and colour is reset first so only this pass's problems show; the method
        // returns true if any check fails.
        bool rtVal = false;
        FNameError.SetActive(false);
        LNameError.SetActive(false);
        EmailError.SetActive(false);
        //
        FnameCaprion.color = normalTextColor;
        FnameText.color = normalTextColor;
        LnameCaption.color = normalTextColor;
        LnameText.color = normalTextColor;
        EmailCaption.color = normalTextColor;
        EmailText.color = normalTextColor;
        //
        if (FirstName.value.Trim() == string.Empty)
        {
            FNameError.SetActive(true);
            FnameCaprion.color = ErrorTextColor;
            FnameText.color = ErrorTextColor;
            rtVal = true;
        }
        if (LastName.value.Trim() == string.Empty)
        {
            LNameError.SetActive(true);
            LnameCaption.color = ErrorTextColor;
            LnameText.color = ErrorTextColor;
            rtVal = true;
        }
        // A failing email is overwritten in the input with "Invalid Email!"; a valid one becomes
        // the username label shown on screen 3.
        if (Email.value.Trim() == string.Empty || Validator.EmailIsValid(Email.value) == false)
        {
            EmailCaption.color = ErrorTextColor;
            EmailText.color = ErrorTextColor;
            EmailError.SetActive(true);
            Email.value = "Invalid Email!";
            rtVal = true;
        }
        else
        {
            // update state of registration screeens email which acts as username
            EmailUsernameReg.text = Email.value;
            UsernameEmailError.SetActive(false);
            EmailUsernameRegReturnToReg1.gameObject.SetActive(false);
        }
        // A missing sex or hand choice blocks advancing but shows no marker.
        if (Male.value == false && Female.value == false)
        {
            rtVal = true;
        }
        if (leftHandToggle.value == false && rightHandToggle.value == false)
        {
            rtVal = true;
        }
        return rtVal;
    }
    private bool PersonalInfoScreen2_ErrorCheck()
    {
        // Resets all screen-2 markers and colours before checking, so markers from a previous pass
        // do not linger.
        bool rtVal = false;
        Address1Error.SetActive(false);
        CityError.SetActive(false);
        CountryError.SetActive(false);
        StateError.SetActive(false);
        ZipError.SetActive(false);

        AddressTextError.color = normalTextColor;
        AddressCaptionError.color = normalTextColor;
        CityTextError.color = normalTextColor;
        CityCaptionError.color = normalTextColor;
        CountryTextError.color = normalTextColor;
        CountryCaptionError.color = normalTextColor;
        StateTextError.color = normalTextColor;
        StateCaptiextError.color = normalTextColor;
        ZipTextError.color = normalTextColor;
        ZipCaptionError.color = normalTextColor;

        if (Address1.value.Trim() == string.Empty)
        {
            Address1Error.SetActive(true);
            AddressTextError.color = ErrorTextColor;
            AddressCaptionError.color = ErrorTextColor;
            rtVal = true;
        }
        if (City.value.Trim() == string.Empty)
        {
            CityError.SetActive(true);
            CityTextError.color = ErrorTextColor;
            CityCaptionError.color = ErrorTextColor;
            rtVal = true;
        }
        // _CurrentCountryValue comes from CountryValueChange; an empty value, as before any
        // selection, matches neither this nor the US case, so it passes.
        if (_CurrentCountryValue == "Tap to Select")
        {
            _CurrentCountryValue = _CurrentCountryValue.Replace("\r", string.Empty);
            CountryError.SetActive(true);
            CountryTextError.color = ErrorTextColor;
            CountryCaptionError.color = ErrorTextColor;
            rtVal = true;
        }
        // State and zip are required only when the United States is selected.
        if (_CurrentCountryValue == "United States of America")
        {
            if (Zip.value.Trim() == string.Empty)
            {
                ZipError.SetActive(true);
                ZipTextError.color = ErrorTextColor;
                ZipCaptionError.color = ErrorTextColor;
                rtVal = true;
            }
            if (State.value.Trim() == string.Empty)
            {
                StateError.SetActive(true);
                StateTextError.color = ErrorTextColor;
                StateCaptiextError.color = ErrorTextColor;
                rtVal = true;
            }
        }


        return rtVal;
    }

    public void HeardFromUsValueChange()
    {

    }

    /// <summary>
    /// For the United States, enables the state and zip inputs and their labels and hides the
    /// disabled overlays; any other country does the reverse. The stored value drives the screen-2
    /// country check.
    /// </summary>
    public void CountryValueChange(string CurrentValue)
    {
        if (CurrentValue.Equals("United States of America"))
        {
            ZipTextError.gameObject.SetActive(true);
            ZipCaptionError.gameObject.SetActive(true);
            StateTextError.gameObject.SetActive(true);
            StateCaptiextError.gameObject.SetActive(true);
            State.enabled = true;
            Zip.enabled = true;
            StateDisabled.SetActive(false);
            ZipDisabled.SetActive(false);
        }
        else
        {
            ZipTextError.gameObject.SetActive(false);
            ZipCaptionError.gameObject.SetActive(false);
            StateTextError.gameObject.SetActive(false);
            StateCaptiextError.gameObject.SetActive(false);
            State.enabled = false;
            Zip.enabled = false;
            StateDisabled.SetActive(true);
            ZipDisabled.SetActive(true);
        }
        _CurrentCountryValue = CurrentValue;
    }

    public void TOSCheck()
    {
        TOSError.SetActive(false);
    }

    /// <summary>
    /// A blank email only shows the error; otherwise the error is cleared and the reset is
    /// requested for the typed address.
    /// </summary>
    public void ResetPassword()
    {      
        if (ResetPasswordEmail.value.Trim() == string.Empty)
        {
            ResetPasswordError.SetActive(true);
            ResetPasswordCaption.color = ErrorTextColor;
            ResetPasswordTest.color = ErrorTextColor;
        }
        else
        {            
            ResetPasswordError.SetActive(false);
            ResetPasswordCaption.color = normalTextColor;
            ResetPasswordTest.color = normalTextColor;
            User.instance.ResetPassword(ResetPasswordEmail.value);
        }
    }

    // issue #350
    // Bug 1 - Error message was coming up over and over again each time we called Create Account
    private string _CurrentCountryValue = string.Empty;
    public void CreateAccount()
    {        
        // Each call clears earlier username and password errors, so a message only ever reflects
        // the current attempt.
        if(debugSkipForward)
        {
            AccountCreated("bogus", false);
        }
        PasswordRetypeError(false, normalTextColor);
        UsernameErrorCaption.color = normalTextColor;       
        UsernameEmailError.SetActive(false);

        if (TOS.value == true)
        {
            TOSError.SetActive(false);
            #region ErrorChecking
            // The username is the email copied from screen 1 onto EmailUsernameReg.
            if (EmailUsernameReg.text.Trim() == string.Empty)
            {
                UsernameErrorCaption.color = ErrorTextColor;
                UsernameEmailError.SetActive(true);
                return;
            }           
            else if (string.IsNullOrEmpty(RegistrationPassword.value) == true
                || string.IsNullOrEmpty(RegistrationPasswordRetype.value) == true
                || RegistrationPassword.value != RegistrationPasswordRetype.value)
            {
                // Reached when either password field is empty or the two differ, for example "abc"
                // against "abd".
                PasswordRetypeError(true, Color.white);
                return;
            }
            #endregion

            // Anything other than Male counts as "F"; screen 1 already required one of the two
            // toggles.
            string sex = string.Empty;
            if (Male.value == true)
            {
                sex = "M";
            }
            else
            {
                sex = "F";
            }

            bool lefty = false;
            // lefty stays false unless ES2.Exists finds the "OfflineModeIsLefty" key.
            if (ES2.Exists("OfflineModeIsLefty"))
            {
                lefty = ES2.Load<bool>("OfflineModeIsLefty");
            }


            // Stores the username and handedness before the account request is made.
            ApplicationDataManager.instance.SetUserDataFromRegistration(
                EmailUsernameReg.text, lefty);

            // Spaces in the first and last names become %20 before sending, so "Ann Marie" becomes
            // "Ann%20Marie"; the email label serves as the username.
            Account.instance.CreateAccount(EmailUsernameReg.text,
                RegistrationPassword.value, Email.value,
                sex,
                FirstName.value.Replace(" ", "%20"),
                LastName.value.Replace(" ", "%20"));
        }

        // user needs to agree to Terms of Service
        else
        {
            TOSError.SetActive(true);
        }
    }

    /// <summary>
    /// On success, MoveForward steps from REG_3 to REG_4 and the login panel is shown alongside it.
    /// On failure, only messages containing "Email" are shown, by replacing the username label and
    /// offering the return-to-screen-1 button; other failures change nothing on screen.
    /// </summary>
    public void AccountCreated(string Message, bool IsCreated)
    {
        if (IsCreated || debugSkipForward)
        {
            TurnOffAllScreens();
            MoveForward();
            loginManager.gameObject.SetActive(true);
        }
        else
        {
            // Check to see if the problem is an email address
            if (Message.Contains("Email"))
            {
                EmailUsernameReg.text = Message;
                UsernameErrorCaption.color = ErrorTextColor;
                UsernameEmailError.SetActive(true);
                EmailUsernameRegReturnToReg1.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Success shows the address on the confirmation panel; failure writes the message into the
    /// email input and shows the error marker.
    /// </summary>
    public void ResetPasswordReturned(string Message, bool IsReset)
    {
        if (IsReset)
        {
            // reset password page, change email address
            PasswordSentLabel.text = ResetPasswordEmail.value;

            TurnOffAllScreens();
            ResetPassword_2.SetActive(true);
        }
        else
        {
            ResetPasswordError.SetActive(true);
            ResetPasswordCaption.color = ErrorTextColor;
            ResetPasswordTest.color = ErrorTextColor;
            ResetPasswordEmail.value = Message;
        }

    }
    /// <summary>
    /// Steps forward, and reaching MAX clamps back to REG_5, so 6 becomes 7 and returns to 6.
    /// </summary>
    private void MoveForward()
    {
        screenIterator += 1;

        if (screenIterator >= (int)SCREEN_ORDER.MAX)
        {
            screenIterator = (int)SCREEN_ORDER.REG_5;
        }
        MoveScreen(screenIterator);


    }
    /// <summary>
    /// Steps back, and at or below MIN it stays on CALLER: REG_1 (2) goes to CALLER (1), and CALLER
    /// goes to 0 and then back to 1.
    /// </summary>
    public void MoveBackward()
    {
        screenIterator -= 1;

        if (screenIterator <= (int)SCREEN_ORDER.MIN)
        {
            screenIterator = (int)SCREEN_ORDER.CALLER;
        }
        MoveScreen(screenIterator);
    }
    /// <summary>
    /// Hides every panel and shows the one for this step; MIN, MAX or any other value leaves
    /// nothing visible.
    /// </summary>
    private void MoveScreen(int index)
    {
        SCREEN_ORDER screen = (SCREEN_ORDER)index;

        TurnOffAllScreens();

        switch (screen)
        {
            case SCREEN_ORDER.CALLER:
                callingScreen.SetActive(true);
                break;

            case SCREEN_ORDER.REG_1:
                Registration_1.SetActive(true);
                break;

            case SCREEN_ORDER.REG_2:
                Registration_2.SetActive(true);
                break;

            case SCREEN_ORDER.REG_3:
                Registration_3.SetActive(true);
                break;

            case SCREEN_ORDER.REG_4:
                Registration_4.SetActive(true);
                break;

            case SCREEN_ORDER.REG_5:
                Registration_5.SetActive(true);
                break;

        }
    }
}
