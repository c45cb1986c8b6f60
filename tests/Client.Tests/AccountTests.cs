/*
 * Runs the client's account flows against a local web service that each test starts on a free
 * port. The constructor starts the service, then boots Program on the shared data folder with the
 * service's URL, and Dispose stops the service again. Web replies arrive only while the engine
 * runs frames, so Until pumps frames until a condition holds or ten seconds of wall time pass.
 * AddAccount seeds accounts over HTTP, and Submit fills the login screen and presses its button.
 * Restart boots again on the same folder, optionally with an unreachable URL, so a test can check
 * what the client kept from an earlier session.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using DalviRel.Security.Win;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1–9: the Main scene as the example builds it, the web service stand-in on a free port.
/// </summary>
public class AccountTests : WorldTest
{
    /// <summary>
    /// One password for every account: AddAccount sends the client's hash of it to the service,
    /// while Submit types it in clear, so an online login works only if the client hashes it the
    /// same way.
    /// </summary>
    const string Password = "Secret 1";
    readonly WebServiceStandIn service;
    readonly string url;

    public AccountTests()
    {
        service = new WebServiceStandIn(Path.Combine(DataDir, "webservice"));
        // Start returns the URL the service listens on, so it has to run before Program.Start can
        // be given that URL.
        url = service.Start();
        Program.Start(DataDir, url);
    }

    public override void Dispose()
    {
        service.Stop();
        base.Dispose();
    }

    /// <summary>
    /// A property rather than a cached field, so each use finds whatever object is at that path at
    /// the time, including after a Restart rebuilds the scene.
    /// </summary>
    static LoginManager Login => EngineHost.Find("UI Root/Login").GetComponent<LoginManager>();
    static UIRegistration Reg => UIRegistration.Instance();
    static ApplicationDataManager Data => ApplicationDataManager.instance;
    static bool Shown(string path) => EngineHost.Find(path).activeInHierarchy;

    /// <summary>Runs frames until the web calls have answered.</summary>
    static void Until(Func<bool> done)
    {
        // Wall-clock time rather than engine time, so the ten-second limit bounds real waiting on
        // HTTP answers.
        Stopwatch clock = Stopwatch.StartNew();
        // The condition is checked before any frame, so a condition that already holds returns
        // without stepping the engine.
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
            EngineHost.Step();
            // Gives up the thread briefly between frames so replies on other threads can complete.
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// A login submitted before the state reads VERIFIED_ONLINE takes the offline path, as
    /// LogIn_TakesTheOfflinePathOnceTheServiceStopsAnswering shows.
    /// </summary>
    static void WaitOnline() => Until(() => NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.VERIFIED_ONLINE);

    void AddAccount(string user, string email = null)
    {
        // Uses the client's own hash function, so the stored hash is in the same form the client
        // later sends.
        string hash = User.instance.ConvertPasswordToHash(Password);
        using HttpClient http = new HttpClient();
        http.GetStringAsync(url + "account/create?userName=" + user + "&passwordHash=" + hash + "&email=" + (email ?? user + "@mail.test") + "&sex=M&firstName=Ann&lastName=Lee").Wait();
    }

    static void Submit(string user, string password, bool remember = false)
    {
        // The fields are set first and the button handler is called directly, the same way a real
        // button press would reach it.
        Login.userNameField.value = user;
        Login.passwordField.value = password;
        Login.rememberMe.value = remember;
        Login.UICALL_SubmitCredentials();
    }

    void LogInOnline(string user = "ann", bool remember = false)
    {
        AddAccount(user);
        WaitOnline();
        Submit(user, Password, remember);
        // Account creation, then online verification, then submission: skipping WaitOnline would
        // send the credentials down the offline path.
        Until(() => Data.isUserLoggedIn);
    }

    /// <summary>A next start of the app on the same data folder, the service running or gone.</summary>
    void Restart(bool serviceUp)
    {
        // With the service down, the second start points at a loopback address where nothing
        // answers, so the client has to find itself offline.
        Program.Start(DataDir, serviceUp ? url : "http://127.0.0.1:9/");
        // Only the offline case waits here; tests that restart online wait for what they need
        // themselves.
        if (!serviceUp)
            Until(() => NetworkInternetVerification.instance.VerifyInternetAvailability() == NetworkInternetVerification.NET_STATES.VERIFIED_OFFLINE);
    }

    static void DebugBypass()
    {
        // Reflection finds the type by name, and the field is set by name on the scene's
        // component. Once set, an empty submission logs in offline as TESTUSER, as the next test
        // shows.
        Type type = CommandConsole.FindType("UserAuthenticationDebugManager");
        MainScene.Set(EngineHost.Find("UserAuthenticationDebugManager").GetComponent(type), "DoNotUseWebAuthentication", true);
    }

    static string Error => Login.userNamePasswordErrorString.text;

    [Fact]
    public void Job01_LogIn_OnlineShowsDashboard()
    {
        LogInOnline();
        Assert.True(Shown("UI Root/Main_UI"));
        Assert.False(Shown("UI Root/Login"));
        Assert.Equal("Ann", Data.currentPlayerProfile.firstName);
        // The successful online login leaves the hash stored under the key prefix followed by the
        // user name, and the offline login depends on it.
        Assert.Equal(User.instance.ConvertPasswordToHash(Password), ES2.Load<string>(LoginManager.sES2HashedPass + "ann"));
    }

    [Fact]
    public void LogIn_WrongPasswordEmptyFieldAndDebugBypass()
    {
        AddAccount("ann");
        WaitOnline();
        Submit("ann", "wrong");
        // The refusal comes from the service, so the test waits for the label to fill rather than
        // checking it at once.
        Until(() => Error != "");
        Assert.StartsWith("Username and password were invalid", Error);
        // A blank password counts as empty and is refused at once, with no web call and no frames
        // stepped.
        Submit("ann", " ");
        Assert.StartsWith("Username or password empty", Error);
        Assert.False(Data.isUserLoggedIn);

        DebugBypass();
        // With the bypass set, even empty fields log in, and the result is flagged as offline
        // mode.
        Submit("", "");
        Assert.True(Data.isUserLoggedIn && Data.isOfflineMode);
        PlayerProfilePanel panel = EngineHost.Spawn("UI Root/Main_UI/Profile", typeof(PlayerProfilePanel)).GetComponent<PlayerProfilePanel>();
        Assert.Equal("TESTUSER", panel.userNameLabel.text);
    }

    [Fact]
    public void LogIn_OfflineByStoredHashOnly()
    {
        LogInOnline();
        // The earlier online login left a stored hash and profile, which this offline start has to
        // rely on.
        Restart(serviceUp: false);
        Submit("nobody", Password);
        // An unknown user name is refused by its own message before any password check.
        Assert.StartsWith("Username did not match", Error);
        // "ANN" matches the stored "ann", so the user-name comparison ignores case and only the
        // password check fails here.
        Submit("ANN", "wrong");
        Assert.StartsWith("Username and password were invalid", Error);
        Submit("ANN", Password);
        Assert.True(Data.isUserLoggedIn && Data.isOfflineMode);
        Assert.Equal("Ann", Data.currentPlayerProfile.firstName);
        // The customer id the service gave the account online comes back from local storage.
        Assert.Equal(1001, Data.currentPlayerProfile.customerID);
        Assert.True(Shown("UI Root/Main_UI"));
    }

    [Fact]
    public void LogIn_TakesTheOfflinePathOnceTheServiceStopsAnswering()
    {
        WaitOnline();
        service.Stop();
        // Engine time past the recheck interval makes the verifier look again and notice the
        // service is gone, so the next login takes the offline path. No account is stored locally,
        // so the name is refused.
        EngineHost.StepSeconds(NetworkInternetVerification.RecheckSeconds + 1);
        Submit("ann", Password);
        Assert.StartsWith("Username did not match", Error);
    }

    [Fact]
    public void Job02_RememberMe_AutoLogInOnlineAndOffline_ThenForget()
    {
        LogInOnline(remember: true);
        Restart(serviceUp: true);
        // With remember-me set, an online start logs the user in again by itself.
        Until(() => Data.isUserLoggedIn);
        Assert.False(Data.isOfflineMode);
        Assert.True(Shown("UI Root/Main_UI"));

        Restart(serviceUp: false);
        // Two frames are enough offline, because the automatic login then needs no web call.
        EngineHost.Step(2);
        Assert.True(Data.isUserLoggedIn && Data.isOfflineMode);

        Login.rememberMe.value = false;
        // Unticking the box and calling its handler deletes the saved key, so later starts no
        // longer log in by themselves.
        Login.UICALL_RememberMe();
        Assert.False(ES2.Exists("RememberMe"));
    }

    [Fact]
    public void Job03_RegisterLater_OfflineDashboard()
    {
        // Skipping registration opens the dashboard in offline mode with nobody logged in.
        Login.UICALL_RegisterLater();
        Assert.True(Data.isOfflineMode);
        Assert.False(Data.isUserLoggedIn);
        Assert.True(Shown("UI Root/Main_UI"));
        Assert.False(Shown("UI Root/Login"));
    }

    [Fact]
    public void Job04_LogOut_WipesAndShowsLogin()
    {
        LogInOnline();
        // The logout component is spawned at its dashboard path and triggered directly; five
        // frames let the wipe and the screen swap finish.
        EngineHost.Spawn("UI Root/Main_UI/Logout", typeof(DoLogout)).GetComponent<DoLogout>().DoLogoutNow();
        EngineHost.Step(5);
        Assert.False(Data.isUserLoggedIn);
        Assert.Null(Data.currentPlayerProfile);
        Assert.False(ES2.Exists("CurrentSessionID") || ES2.Exists("OfflineMode"));
        string name = "ann";
        // The lookup takes its name by ref, so a local variable is needed. False means the local
        // user row was deleted along with the saved session keys.
        Assert.False(DBManager.Instance().SearchForUserBySelviZoUserName(ref name));
        Assert.True(Shown("UI Root/Login"));
        Assert.False(Shown("UI Root/Main_UI"));
        // The login screen comes back with an empty user name field.
        Assert.Equal("", Login.userNameField.value);
    }

    void FillScreen1(string email)
    {
        Reg.FirstName.value = "Bo";
        Reg.LastName.value = "Van Dyke";
        Reg.Email.value = email;
        Reg.Male.value = true;
        Reg.rightHandToggle.value = true;
        Reg.Registration1_Check();
    }

    void FillScreen2(string country)
    {
        Reg.Address1.value = "1 Main St";
        Reg.City.value = "Town";
        // The country goes through its change handler rather than a field, so the state and zip
        // rules follow the country: the United States requires both, and Canada requires neither.
        Reg.CountryValueChange(country);
        Reg.Registration2_Check();
    }

    /// <summary>
    /// Walks all registration screens in order; retype defaults to the password, so a caller can
    /// pass a mismatch.
    /// </summary>
    void CreateThroughScreens(string email, string retype = Password)
    {
        WaitOnline();
        Login.UICALL_CreateAccount();
        FillScreen1(email);
        FillScreen2("Canada");
        Reg.TOS.value = true;
        Reg.RegistrationPassword.value = Password;
        Reg.RegistrationPasswordRetype.value = retype;
        Reg.CreateAccount();
    }

    [Fact]
    public void Job05_CreateAccount_ThroughTheScreens()
    {
        CreateThroughScreens("bo@mail.test");
        // Successful creation ends on the fourth screen with the profile filled in, but it does
        // not log the user in.
        Until(() => Reg.Registration_4.activeSelf);
        Assert.Equal(1001, Data.currentPlayerProfile.customerID);
        Assert.Equal("Van Dyke", Data.currentPlayerProfile.lastName);
        Assert.False(Data.isUserLoggedIn);

        // The email address works as the user name at login.
        Submit("bo@mail.test", Password);
        Until(() => Data.isUserLoggedIn);
        Assert.Equal("Bo", Data.currentPlayerProfile.firstName);
    }

    [Fact]
    public void CreateAccount_ErrorsShownOnTheirScreens()
    {
        // The user name and the email are the same address, so registering with that email
        // collides with an existing account.
        AddAccount("taken@mail.test", "taken@mail.test");
        WaitOnline();
        Login.UICALL_CreateAccount();
        FillScreen1("not an email");
        Assert.True(Reg.EmailError.activeSelf);
        // An invalid email stays on screen one, and the field's text is replaced by the error
        // message itself.
        Assert.Equal("Invalid Email!", Reg.Email.value);
        Assert.True(Reg.Registration_1.activeSelf);

        FillScreen1("taken@mail.test");
        FillScreen2("Canada");
        Reg.RegistrationPassword.value = Password;
        Reg.RegistrationPasswordRetype.value = Password;
        Reg.CreateAccount();
        // The checks on creation run in this order: terms first, then matching passwords, then the
        // server's answer. Each error is reached only after the one before it is cleared.
        Assert.True(Reg.TOSError.activeSelf);

        Reg.TOS.value = true;
        Reg.RegistrationPasswordRetype.value = "other";
        Reg.CreateAccount();
        Assert.True(Reg.PasswordRetypeError1.activeSelf);

        Reg.RegistrationPasswordRetype.value = Password;
        Reg.CreateAccount();
        // The collision comes back from the service, so the test waits for it. The client then
        // shows the email error on screen three, with a button that leads back to screen one.
        Until(() => Reg.UsernameEmailError.activeSelf);
        Assert.Contains("Email", Reg.EmailUsernameReg.text);
        Assert.True(Reg.EmailUsernameRegReturnToReg1.gameObject.activeSelf);
        Assert.True(Reg.Registration_3.activeSelf);
    }

    [Fact]
    public void Registration_ScreenOrderAndUsStateZip()
    {
        WaitOnline();
        Login.UICALL_CreateAccount();
        Assert.True(Reg.Registration_1.activeSelf);
        // Going back from screen one leads to the login screen, and a second back stays there.
        Reg.MoveBackward();
        Assert.True(Shown("UI Root/Login"));
        Reg.MoveBackward();
        Assert.True(Shown("UI Root/Login"));

        Reg.UICALL_ReturnToRegistration1();
        FillScreen1("bo@mail.test");
        FillScreen2("United States of America");
        // A United States address without state and zip raises both errors and stays on screen
        // two.
        Assert.True(Reg.StateError.activeSelf && Reg.ZipError.activeSelf);
        Reg.State.value = "WA";
        Reg.Zip.value = "98000";
        Reg.Registration2_Check();
        Assert.True(Reg.Registration_3.activeSelf);
        // Screen three shows the email as the account's user name.
        Assert.Equal("bo@mail.test", Reg.EmailUsernameReg.text);
        Reg.MoveBackward();
        Assert.True(Reg.Registration_2.activeSelf);
        Reg.UICALL_ReturnToRegistration1();
        // Returning to screen one hides screen two, so only one registration screen is active at a
        // time.
        Assert.True(Reg.Registration_1.activeSelf && !Reg.Registration_2.activeSelf);
    }

    [Fact]
    public void CreateAccount_NoNetworkShowsNoConnectionScreen()
    {
        Restart(serviceUp: false);
        Login.UICALL_CreateAccount();
        // Without a network connection, account creation opens the no-connection screen instead of
        // screen one.
        Assert.True(Reg.NoConnectionScreen.activeSelf);
        Assert.False(Reg.Registration_1.activeSelf);
    }

    [Fact]
    public void Registration_SetHandnessStoresTheHand()
    {
        GameObject[] marks = new GameObject[8];
        for (int i = 0; i < 8; i++)
            marks[i] = new GameObject("mark" + i);
        // Eight plain objects stand in for the scene's toggle markers. The test expects left hand
        // to switch marker 0 on and marker 3 off, and right hand to switch marker 3 on and marker
        // 7 off.
        Reg.handnessToggleObjects = marks;
        Reg.leftHandToggle.value = true;
        Reg.SetHandness();
        // The chosen hand is saved under the offline-mode key, so it holds without a profile from
        // the service.
        Assert.True(ES2.Load<bool>("OfflineModeIsLefty"));
        Assert.True(marks[0].activeSelf && !marks[3].activeSelf);
        Reg.leftHandToggle.value = false;
        Reg.rightHandToggle.value = true;
        Reg.SetHandness();
        Assert.False(Data.GetPlayerHandednessIsLefty());
        Assert.True(marks[3].activeSelf && !marks[7].activeSelf);
    }

    [Fact]
    public void Job06_ResetPassword_KnownUnknownBlankCancel()
    {
        AddAccount("ann");
        Login.UICALL_ForgotPassword();
        Assert.True(Reg.ForgotPassword_1.activeSelf);
        Reg.ResetPasswordEmail.value = " ";
        // A blank address is refused locally, with no web call.
        Reg.ResetPassword();
        Assert.True(Reg.ResetPasswordError.activeSelf);

        Reg.ResetPasswordEmail.value = "who@mail.test";
        Reg.ResetPassword();
        // An unknown address is answered by the service, and the answer replaces the field's text.
        Until(() => Reg.ResetPasswordEmail.value != "who@mail.test");
        Assert.Equal("No account uses that email address", Reg.ResetPasswordEmail.value);

        Reg.ResetPasswordEmail.value = "ann@mail.test";
        Reg.ResetPassword();
        // A known address moves on to the second reset screen, and the label echoes the address
        // the mail went to.
        Until(() => Reg.ResetPassword_2.activeSelf);
        Assert.Equal("ann@mail.test", Reg.PasswordSentLabel.text);

        // Cancelling returns to the login screen and hides the reset screens.
        Reg.UICALL_CancelForgotPassword();
        Assert.True(Shown("UI Root/Login") && !Reg.ResetPassword_2.activeSelf);
    }

    [Fact]
    public void Job07_RegisterDevice_OnceThenRefused()
    {
        LogInOnline();
        // Registration is started only after both the security wrapper and the reachability
        // verifier report a connection; otherwise the client takes the branch the next test
        // covers.
        Until(() => SecurityWrapper.Instance.IsConnected && InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.NetVerified);
        Reg.OpenDeviceRegistration();
        Until(() => Reg.CheckMark.activeSelf);
        Assert.True(Reg.DoneButton.gameObject.activeSelf && Reg.Registration_5.activeSelf);

        Reg.UICALL_ReturnToDeviceRegistration();
        // Registering the same device a second time shows the already-registered label and swaps
        // the check mark for a skip button.
        Until(() => Reg.AlreadyRegisteredLabel.gameObject.activeSelf);
        Assert.Equal("This device is already registered", Reg.AlreadyRegisteredLabel.text);
        Assert.True(Reg.SkipDeviceRegistration.gameObject.activeSelf && !Reg.CheckMark.activeSelf);

        Reg.SkipResgisterDevice();
        // Skipping returns to the dashboard and closes the device screen.
        Assert.True(Shown("UI Root/Main_UI") && !Reg.Registration_5.activeSelf);
    }

    [Fact]
    public void RegisterDevice_NoInternetGoesToConnectionScreens()
    {
        Restart(serviceUp: false);
        Until(() => InternetReachabilityVerifier.Instance.status == InternetReachabilityVerifier.Status.Offline);
        Reg.OpenDeviceRegistration();
        // With the verifier reporting offline, device registration goes to the connection screens
        // rather than its own.
        Assert.True(Shown("UI Root/ConnectionScreens"));
        Assert.False(Reg.Registration_4.activeSelf);
    }

    [Fact]
    public void Job08_ProfilePanelIconButtonFollowLogin()
    {
        PlayerProfilePanel panel = EngineHost.Spawn("UI Root/Main_UI/Profile", typeof(PlayerProfilePanel)).GetComponent<PlayerProfilePanel>();
        UISprite icon = EngineHost.Spawn("UI Root/Main_UI/Icon", typeof(UISprite), typeof(PlayerLogIn)).GetComponent<UISprite>();
        RegistrationButton button = EngineHost.Spawn("UI Root/Main_UI/Reg", typeof(RegistrationButton)).GetComponent<RegistrationButton>();
        // The widgets refresh when Main_UI becomes active, so it is switched on and one frame is
        // run before the logged-out labels are read.
        EngineHost.Find("UI Root/Main_UI").SetActive(true);
        EngineHost.Step();
        Assert.Equal("LOG IN", panel.logOutButtonLabel.text);
        Assert.Equal("UNREGISTERED\nUSER", panel.userNameLabel.text);
        Assert.Equal("profile-icon-unregistered-new", icon.spriteName);
        Assert.False(button.regButton.activeSelf);

        EngineHost.Find("UI Root/Main_UI").SetActive(false);
        // Main_UI is switched off first; the login shows it again, as Job01 checks, so the widgets
        // refresh for the logged-in user.
        LogInOnline();
        EngineHost.Step();
        Assert.Equal("LOG OUT", panel.logOutButtonLabel.text);
        Assert.Equal("ANN", panel.userNameLabel.text);
        Assert.Equal("LOCATION", panel.weatherLocation.text);
        Assert.Equal("profile-icon-registered-new", icon.spriteName);
        Assert.True(button.regButton.activeSelf);
    }

    /// <summary>The sync widget with its three displays off, as the scene holds it.</summary>
    static SyncStatusUI SpawnSync()
    {
        // The spawned widget's three displays start switched off, so whichever display is on
        // afterwards was chosen by the widget.
        SyncStatusUI sync = EngineHost.Spawn("UI Root/Main_UI/Sync", typeof(SyncStatusUI)).GetComponent<SyncStatusUI>();
        foreach (GameObject display in new[] { sync.syncedObject, sync.notSyncedObject, sync.searchingforDataObject })
            display.SetActive(false);
        return sync;
    }

    [Fact]
    public void Job09_SyncStatus_NotSyncedThenSearchingThenSynced()
    {
        GameObject mainUi = EngineHost.Find("UI Root/Main_UI");
        mainUi.SetActive(true);
        SyncStatusUI loggedOut = SpawnSync();
        EngineHost.Step();
        Assert.True(loggedOut.notSyncedObject.activeSelf);
        // The logged-out widget is removed, so the later checks read only the one spawned after
        // login.
        UnityEngine.Object.DestroyImmediate(loggedOut.gameObject);
        mainUi.SetActive(false);

        AddAccount("ann");
        // The service holds one synced session for ann with activity 1 and 1800 seconds. After
        // login the widget first shows searching, then synced once the session has been copied
        // into the local sessions table.
        service.AddSyncedSession("ann", 1, "2024-05-01 10:00:00", 1800);
        WaitOnline();
        Submit("ann", Password);
        Until(() => Data.isUserLoggedIn);
        SyncStatusUI sync = SpawnSync();
        EngineHost.Step();
        Assert.True(sync.searchingforDataObject.activeSelf);
        Until(() => sync.syncedObject.activeSelf);
        using var db = DBManager.Instance().OpenConnection();
        using var sql = db.CreateCommand();
        sql.CommandText = "SELECT seconds FROM sessions WHERE activity = 1";
        Assert.Equal(1800L, sql.ExecuteScalar());

        // A local shot for that session, marked as not uploaded, has to turn the widget back to
        // not synced within 30 frames.
        sql.CommandText = "INSERT INTO shots(sessionId, userName, uploaded) VALUES(@session, @user, @uploaded)";
        sql.Parameters.AddWithValue("@session", 1);
        sql.Parameters.AddWithValue("@user", "ann");
        sql.Parameters.AddWithValue("@uploaded", 0);
        sql.ExecuteNonQuery();
        EngineHost.Step(30);
        Assert.True(sync.notSyncedObject.activeSelf);
    }

    [Fact]
    public void SyncStatus_OfflineModeIsNotSyncedThoughOnline()
    {
        DebugBypass();
        WaitOnline();
        // Login with the debug bypass is offline, so the widget shows not synced even though the
        // network is up.
        Login.UICALL_SubmitCredentials();
        SyncStatusUI sync = SpawnSync();
        EngineHost.Step(30);
        Assert.True(sync.notSyncedObject.activeSelf);
        Assert.False(sync.syncedObject.activeSelf || sync.searchingforDataObject.activeSelf);
    }

    [Theory]
    [InlineData(" ann.lee@mail.example.org ", true)]
    [InlineData("ann@mail", false)]
    public void EmailRule(string email, bool valid)
    {
        // Surrounding spaces are accepted, and a domain without a dot is rejected.
        Assert.Equal(valid, Validator.EmailIsValid(email));
    }

    [Fact]
    public void PasswordHash_IsHexSha256()
    {
        // The hash is written as 64 lowercase hex characters.
        Assert.Equal("ba7636373b41d9e2f21ad155e806639ad2ece9a3b7841b1c721466f4d865d212", User.instance.ConvertPasswordToHash("abc"));
    }
}
