/*
 * Tests the box connection, its licence and membership checks, and the windows and menus that
 * react to them. Device builds the device part of the Main scene; the security service then
 * connects to the box, asks for membership data and checks the licence on a fixed interval, and
 * tests step engine time to let those checks finish. Tests change Box, the service's debug data,
 * to simulate the box disconnecting or reporting a battery level. The constructor sends engine log
 * output into a list and gives unregistered scenes a bare UI root, which Dispose undoes. UIData
 * rebuilds its windows in each loaded scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DalviRel.Security;
using DalviRel.Security.Win;
using UnityEngine;
using Xunit;
using Service = Security.SecurityWrapperService;

/// <summary>
/// Jobs 10–22: the box, its licence and membership checks, and the windows and menus they drive.
/// </summary>
public class DeviceAndWindowsTests : WorldTest
{
    // Box connected at the first frame; the MMS answer, then the licence refusal, follow.
    const float ChecksDone = 2 * SecurityWrapper.CheckSeconds + 0.1f;
    /// <summary>
    /// Collects every engine log line, so the mailto URLs opened by the debug panel can be checked.
    /// </summary>
    readonly List<string> log = new List<string>();

    public DeviceAndWindowsTests()
    {
        EngineHost.LogSink = log.Add;
        // Any scene load without its own builder gets just a UI root, which is enough for UIData
        // to rebuild its windows into.
        EngineHost.DefaultSceneLoader = name => EngineHost.Spawn("UI Root", typeof(UIRoot));
    }

    public override void Dispose()
    {
        // Puts the console back, so later tests do not write into this instance's list.
        EngineHost.LogSink = Console.WriteLine;
        base.Dispose();
    }

    // The device part of the example's Main scene.
    static UIData Device(bool debugPanel = false)
    {
        UIData ui = null;
        EngineHost.BuildScene(() =>
        {
            EngineHost.Spawn("UI Root", typeof(UIRoot));
            EngineHost.Spawn("DeviceEmulatorInspector", typeof(DeviceEmulatorInspector));
            EngineHost.Spawn("SecurityWrapperService", typeof(Service));
            ui = EngineHost.Spawn("UIData", typeof(UIData)).GetComponent<UIData>();
            // The debug-panel switch is set during the build, so it is in place when the scene's
            // components start.
            MainScene.Set(ui, "enableDebugPanel", debugPanel);
        });
        return ui;
    }

    static MainMenu Menu()
    {
        MainMenu menu = null;
        EngineHost.BuildScene(() =>
        {
            GameObject screens = EngineHost.Spawn("UI Root/ConnectionScreens", typeof(ConnectionScreensNew));
            menu = EngineHost.Spawn("UI Root/Main_UI", typeof(MainMenu), typeof(LoadLvls)).GetComponent<MainMenu>();
            // The menu is linked by hand to the connection screens it swaps with.
            menu.connectionScreens = screens.GetComponent<ConnectionScreensNew>();
            EngineHost.Spawn("UI Root/Main_UI/buttonPractice/Image", typeof(UISprite));
            EngineHost.Spawn("UI Root/Main_UI/buttonChallenges/Image", typeof(UISprite));
        });
        return menu;
    }

    static MMSData Record(DateTime expires, params FeatureFlags[] flags)
    {
        MMSData record = new MMSData { MembershipName = "Gold", MembershipExpireDate = expires };
        // Same packing as the pop-up test: byte f/8, bit f%8.
        foreach (FeatureFlags f in flags) record.FeatureFlags[(int)f / 8] |= (byte)(1 << ((int)f % 8));
        return record;
    }

    /// <summary>
    /// Tests write to this object to make the box disconnect, reconnect or report a battery.
    /// </summary>
    static DebugData Box { get { return Service.Instance.DebugData; } }
    /// <summary>
    /// Reads the application log for the current session from the data folder.
    /// </summary>
    string AppLogText { get { return File.ReadAllText(Path.Combine(DataDir, "applog_current.txt")); } }

    [Fact]
    public void Job10_MainMenu_GreysByMembershipAndReturnsFromConnection()
    {
        MmsServer.AnswerForTest(Record(DateTime.Today.AddDays(30), FeatureFlags.Free_Play));
        Device();
        MainMenu menu = Menu();
        // Extra time past the checks lets the menu apply the membership.
        EngineHost.StepSeconds(ChecksDone + 0.4f);

        // The practice button stays white because Free_Play is granted; challenges are greyed out
        // without their flag.
        Assert.Equal(Color.white, menu.buttonPractice.transform.Find("Image").GetComponent<UISprite>().color);
        Assert.Equal(Color.grey, menu.buttonChallenges.transform.Find("Image").GetComponent<UISprite>().color);
        Assert.True(menu.practiceChallengePanel.activeSelf);
        Assert.False(menu.challengesPanel.activeSelf);
        Assert.False(menu.DebugOpenDeviceRegistration.activeSelf);

        Box.RipeHelperState.isBoxConnected = 0;
        EngineHost.Step(2);
        // After a disconnect, the dashboard's connection button hides the menu and shows the
        // connection screens.
        menu.ActivateConnectionFromDashboard();
        EngineHost.Step(5);
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(menu.connectionScreens.gameObject.activeSelf);

        Box.RipeHelperState.isBoxConnected = 1;
        // A reconnect brings the menu back by itself within a few frames.
        EngineHost.Step(3);
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(menu.connectionScreens.gameObject.activeSelf);
    }

    [Fact]
    public void Job11_StartPracticeAndChallenges_StopAtLicenceAndMembership()
    {
        UIData ui = Device();
        MainMenu menu = Menu();
        LoadLvls levels = menu.GetComponent<LoadLvls>();
        EngineHost.StepSeconds(ChecksDone);

        levels.LoadPracticeLevel();
        // The licence has been refused, so practice does not load; a notice asks to check the
        // device and clears after five seconds.
        Assert.True(menu.connectivityUserFeedback.gameObject.activeSelf);
        Assert.Equal("Please Verify Device Connectivity", menu.connectivityUserFeedback.text);
        EngineHost.StepSeconds(5.1f);
        Assert.False(menu.connectivityUserFeedback.gameObject.activeSelf);

        menu.buttonChallengeLongDrive.transform.localPosition = new Vector3(120, -40, 0);
        levels.LoadLongDrivChallenge();
        Assert.True(ui.UpgradeRequiredWindowData.Ui.Root.activeSelf);
        // Without membership the long drive opens the upgrade window, placed at the button's world
        // position.
        Assert.Equal(menu.buttonChallengeLongDrive.transform.position, ui.UpgradeRequiredWindowData.Ui.Origin.position);

        // Behind the licence: the level load that VerifyESN would start.
        FieldInfo level = typeof(LoadLvls).GetField("locked_Level", BindingFlags.NonPublic | BindingFlags.Instance);
        level.SetValue(levels, Enum.Parse(level.FieldType, "LONG_DRIVE"));
        typeof(LoadLvls).GetMethod("LoadLevel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(levels, null);
        EngineHost.Step();
        Assert.Equal("OLD_DrivingRange_Mountain", Application.loadedLevelName);
        Assert.Equal(CGameManager.GAME_RULES_TYPE.LONG_DRIVE, CGameSelectManager.instance.currentGameType);

        Application.LoadLevel("Main");
        EngineHost.Step();
        MainMenu back = Menu();
        // Coming back to Main after a challenge opens the challenges panel instead of practice.
        Assert.True(back.challengesPanel.activeSelf);
        Assert.False(back.practiceChallengePanel.activeSelf);
    }

    [Fact]
    public void Job12_ProfileAndWiFiScenes_LoadWithWindowsRebuilt()
    {
        Device();
        LoadLvls levels = EngineHost.Spawn("UI Root/Main_UI", typeof(LoadLvls)).GetComponent<LoadLvls>();
        levels.LoadProfileLevel();
        EngineHost.Step();
        Assert.Equal("Profile", Application.loadedLevelName);
        // UIData rebuilt the battery panel in the new scene, and the panel's name ends with that
        // scene's level index.
        Assert.Contains(EngineHost.Find("UI Root").transform.Cast<Transform>(), t => t.name.StartsWith("BatteryPanel") && t.name.EndsWith("Level:" + Application.loadedLevel));

        levels = EngineHost.Spawn("UI Root/WiFi", typeof(LoadLvls)).GetComponent<LoadLvls>();
        levels.LoadWiFiConfig();
        EngineHost.Step();
        Assert.Equal("WiFi Config", Application.loadedLevelName);
        // The generic Load by name returns to Main.
        EngineHost.Spawn("UI Root/Back", typeof(LoadLvls)).GetComponent<LoadLvls>().Load("Main");
        EngineHost.Step();
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void Job13_ConnectionStatus_YellowDotWhileLicenceUnchecked()
    {
        Device();
        ConnectedStatus status = EngineHost.Spawn("ConnectedStatus", typeof(ConnectedStatus)).GetComponent<ConnectedStatus>();
        ConnectionButtonToggle button = EngineHost.Spawn("UI Root/ConnectionButton", typeof(ConnectionButtonToggle)).GetComponent<ConnectionButtonToggle>();
        button.connectedState.AddComponent<UISprite>();
        EngineHost.StepSeconds(ChecksDone);

        // The checks leave the state at licence checking, which shows as a yellow dot, and the box
        // counts as being in AP mode.
        Assert.Equal(ConnectedStatus.BOX_CONNECTION_STATE.LICENSE_CHECKING, status.currentState);
        Assert.True(button.connectedState.activeSelf);
        Assert.Equal(Color.yellow, button.connectedState.GetComponent<UISprite>().color);
        Assert.True(status.IsInApMode());

        Box.RipeHelperState.isBoxConnected = 0;
        EngineHost.Step(3);
        // A disconnected box returns to searching and hides the dot.
        Assert.Equal(ConnectedStatus.BOX_CONNECTION_STATE.SEARCHING, status.currentState);
        Assert.False(button.connectedState.activeSelf);
    }

    [Fact]
    public void Job14_BatteryPanel_ShowsBoxBatteryInGreen()
    {
        UIData ui = Device();
        EngineHost.Step(2);
        BatteryPanelUI panel = ui.BatteryPanelData.Ui;
        Assert.True(panel.Root.activeSelf);
        // The box's default battery of 25% shows in green, without the charging plug.
        Assert.Equal("25%", panel.Percentage.text);
        Assert.Equal(0.25f, panel.ChargeLevel.value, 3);
        Assert.Same(panel.ForegroundGreen, panel.ChargeLevel.foregroundWidget);
        Assert.False(panel.ForegroundRed.gameObject.activeSelf);
        Assert.False(panel.ChargePlugin.gameObject.activeSelf);
    }

    [Fact]
    public void Job15_InformationWindow_LicenceNoticesAndCodes()
    {
        MainInformationWindowData window = Device().MainInformationWindowData;
        EngineHost.Step(2);
        // The information window walks through the check phases, one per check interval: loading
        // membership, checking licence files, then the refusal notice with no action button.
        Assert.Equal("Loading MMS...", window.Ui.Text.text);
        EngineHost.StepSeconds(SecurityWrapper.CheckSeconds);
        Assert.Equal("Checking Licensing Files ...", window.Ui.Text.text);
        EngineHost.StepSeconds(SecurityWrapper.CheckSeconds);
        Assert.True(window.Ui.Root.activeSelf);
        Assert.Equal("Oops!", window.Ui.Header.text);
        Assert.False(window.Ui.ActionButton.gameObject.activeSelf);
        // The same notice reappears in the window rebuilt for the new scene.
        Application.LoadLevel("Profile"); // the notice shows again in the new scene's window
        EngineHost.Step(2);
        Assert.True(window.Ui.Root.activeSelf);
        Assert.Equal("Oops!", window.Ui.Header.text);

        // The SDK's firmware-upgrade events, as the service receives them.
        window.Hide();
        // Firmware update start shows an updating message, and the end event hides the window.
        FirmwareEvent("OnFWUpgradeStarting");
        Assert.StartsWith("UPDATING FIRMWARE", window.Ui.Text.text);
        FirmwareEvent("OnFWUpgradeEnding");
        Assert.False(window.Ui.Root.activeSelf);

        // A warning code sets its own header and an OK button, and clicking it closes the window.
        window.Show(ErrorWarningCodes.BatteryLow);
        Assert.Equal("LOW BATTERY", window.Ui.Header.text);
        Assert.Equal("OK", window.Ui.ButtonText.text);
        Assert.True(EngineHost.Click(window.Ui.ActionButton.gameObject));
        Assert.False(window.Ui.Root.activeSelf);
    }

    static void FirmwareEvent(string handler)
    {
        // Calls the service's private handler by name, then runs one frame so the window reacts.
        typeof(Service).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Service.Instance, null);
        EngineHost.Step(1);
    }

    [Fact]
    public void Job16_UpgradeWindow_AtCallerThenHides()
    {
        UpgradeRequiredWindowData window = Device().UpgradeRequiredWindowData;
        GameObject caller = EngineHost.Spawn("UI Root/Button");
        caller.transform.position = new Vector3(10, 20, 0);
        // Shown at the caller's position for three seconds; it is still open at 2.9 s and closed
        // by 3.1 s.
        window.Show(caller, 3f);
        Assert.True(window.Ui.Root.activeSelf);
        Assert.Equal(caller.transform.position, window.Ui.Origin.position);
        Assert.Equal("Upgrade Required", window.Ui.Header.text);
        EngineHost.StepSeconds(2.9f);
        Assert.True(window.Ui.Root.activeSelf);
        EngineHost.StepSeconds(0.2f);
        Assert.False(window.Ui.Root.activeSelf);
    }

    [Fact]
    public void Job17_EvaluationWindow_AfterRefusal_ClosesOnClickOrAfter5s()
    {
        EvaluationPeriodWindowData window = Device().EvaluationPeriodWindowData;
        EngineHost.StepSeconds(ChecksDone);
        // The licence refusal opens the evaluation notice with 30 days left, and clicking the
        // background closes it.
        Assert.True(window.Ui.Root.activeSelf);
        Assert.Equal("Evaluation Period", window.Ui.Header.text);
        Assert.EndsWith("Evaluation days left: 30", window.Ui.WarningText.text);
        Assert.True(EngineHost.Click(window.Ui.BackgroundButton.gameObject));
        Assert.False(window.Ui.Root.activeSelf);

        // A notice shown by the service closes by itself after five seconds.
        Service.Instance.ShowEvaluationPeriodMessage("Trial", "5 days");
        EngineHost.StepSeconds(4.9f);
        Assert.Equal("5 days", window.Ui.WarningText.text);
        Assert.True(window.Ui.Root.activeSelf);
        EngineHost.StepSeconds(0.2f);
        Assert.False(window.Ui.Root.activeSelf);
    }

    [Fact]
    public void Job18_DebugPanel_ShowSaveAndDefaults()
    {
        DebugPanelUI ui = Device(true).DebugPanelData.Ui;
        EngineHost.StepSeconds(ChecksDone);
        Assert.True(EngineHost.Click(ui.ShowButton.gameObject));
        EngineHost.Step();
        Assert.True(ui.Panel.activeSelf);
        // The panel opens with the current membership data: an unpaid membership and today as the
        // last licence check.
        Assert.Equal("Unpaid", ui.MMSDataInputs.MembershipNameInput.value);
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), ui.MMSDataInputs.LastLicenseCheckDateInput.value);

        EngineHost.Click(ui.LoadDefaultButton.gameObject);
        Assert.Equal("Default", ui.MMSDataInputs.MembershipNameInput.value);
        ui.MMSDataInputs.MembershipNameInput.value = "Silver";
        EngineHost.Click(ui.SaveAsDefaultButton.gameObject);
        // Save as default writes the fields as one bar-separated string to PlayerPrefs, which Load
        // default reads back.
        Assert.Contains("|Silver|", PlayerPrefs.GetString("DefaultMMSData"));

        ui.MMSDataToggles.OverrideMmsDataToggle.value = true;
        ui.MMSDataToggles.ModulePracticeToggle.value = true;
        ui.MMSDataInputs.GraceDaysInput.value = "12";
        EngineHost.Click(ui.SaveChangesButton.gameObject);
        // With the override toggle on, Save changes stores the packed data and the override flag,
        // and writes a log entry.
        Assert.Equal(1, PlayerPrefs.GetInt("OverrideMMS"));
        Assert.Contains("|12|", PlayerPrefs.GetString("MMSData"));
        Assert.Contains("Debug Panel MMS", AppLogText);

        // The list's own first onChange (its Start, once the panel shows) is the one swallowed.
        ui.MMSServerPopupList.value = "Staging";
        // Choosing a server in the list fills in that server's service name.
        Assert.Equal("mms-staging", ui.MMSServiceInput.value);
        ui.AutoConnectionToggle.value = false;
        // The auto-connection toggle writes straight into the service options.
        Assert.False(Service.Instance.Options.AutoConnection);
        EngineHost.Click(ui.CloseButton.gameObject);
        Assert.False(ui.Panel.activeSelf);
    }

    [Fact]
    public void Job18_DebugPanel_BoxButtonsAndLogs()
    {
        UIData data = Device(true);
        DebugPanelUI ui = data.DebugPanelData.Ui;
        EngineHost.StepSeconds(ChecksDone);
        // Closes the evaluation notice left by the refusal before using the panel.
        EngineHost.Click(data.EvaluationPeriodWindowData.Ui.BackgroundButton.gameObject);
        EngineHost.Click(ui.ShowButton.gameObject);
        ui.MMSDataInputs.GraceDaysInput.value = "12";
        EngineHost.Click(ui.SaveChangesButton.gameObject);

        EngineHost.Click(ui.ConnectToButton.gameObject);
        EngineHost.StepSeconds(2.1f);
        GameObject device = ui.ConnectionPanel.transform.GetChild(0).GetChild(0).gameObject;
        // After two seconds the connection panel lists the simulated box, and clicking it connects
        // and closes the panel.
        Assert.Equal("Box VB0000000001", device.GetComponent<UILabel>().text);
        Assert.True(EngineHost.Click(device));
        Assert.False(ui.ConnectionPanel.activeSelf);
        EngineHost.StepSeconds(ChecksDone);
        // The next refusal counts the saved twelve grace days instead of the default 30.
        Assert.EndsWith("Evaluation days left: 12", data.EvaluationPeriodWindowData.Ui.WarningText.text);

        EngineHost.Click(ui.MakeShotButton.gameObject);
        EngineHost.Step(2);
        // A simulated shot raises the panel's counter to one.
        Assert.Equal("1", ui.LocalTotalShotsCounter.text);
        EngineHost.Click(ui.ArmBoxButton.gameObject);
        EngineHost.Click(ui.DisarmBoxButton.gameObject);
        Assert.Contains("Arm from Debug Panel result = RIPEErrTypeNone", AppLogText);
        Assert.Contains("Disarm from Debug Panel result = RIPEErrTypeNone", AppLogText);

        EngineHost.Click(ui.SendCurrentLogsButton.gameObject);
        // Sending logs opens a mailto URL whose subject is escaped.
        Assert.Contains(log, l => l.StartsWith("OpenURL: mailto:") && l.Contains(Uri.EscapeDataString("Send current log to email")));

        // The next session in this data folder mails this one as its previous log.
        string other = Directory.CreateDirectory(Path.Combine(DataDir, "other")).FullName;
        // A session in another folder must not affect this folder's logs.
        EngineHost.NewWorld(other);
        es2AppLog.AppLog.Log("other folder");
        EngineHost.NewWorld(DataDir);
        ui = Device(true).DebugPanelData.Ui;
        EngineHost.Click(ui.ShowButton.gameObject);
        // The box's shot count survives the new world because the service saved it.
        Assert.Equal("1", ui.LocalTotalShotsCounter.text);   // the box's shot count, kept through the service's Saver
        EngineHost.Click(ui.SendPrevLogsButton.gameObject);
        Assert.Contains(log, l => l.Contains("Previous%20application%20log") && l.Contains(Uri.EscapeDataString("Arm from Debug Panel")));
        // After the restart, the earlier session's lines are in the previous log that is mailed,
        // and not in the current log.
        Assert.DoesNotContain("Arm from Debug Panel", AppLogText);
    }

    [Fact]
    public void Job19_WiFiScreen_SwitchesBoxModes()
    {
        Device();
        ConnectedStatus status = EngineHost.Spawn("ConnectedStatus", typeof(ConnectedStatus)).GetComponent<ConnectedStatus>();
        WiFiTest wifi = EngineHost.Spawn("UI Root/WiFi", typeof(WiFiTest)).GetComponent<WiFiTest>();
        EngineHost.Step(2);
        wifi.router.text = "HomeNet";
        wifi.Connect();
        // Connecting to a router leaves AP mode, and direct mode brings it back.
        Assert.False(status.IsInApMode());
        wifi.SwitchToDirectMode();
        Assert.True(status.IsInApMode());

        wifi.SwitchToConfigBridgedMode();
        // Bridged config swaps the WiFi screen's panels, and Cancel swaps them back.
        Assert.True(wifi.connectedBridgedConfig.activeSelf);
        Assert.False(wifi.connectedMain.activeSelf);
        wifi.Cancel();
        Assert.True(wifi.connectedMain.activeSelf);
        wifi.Back();
        EngineHost.Step();
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void Job20_SlideMenus_UpgradeOrSlideAndStack()
    {
        UIData ui = Device();
        GameObject launch = EngineHost.Spawn("UI Root/Launch", typeof(LaunchButtonHack)).GetComponent<LaunchButtonHack>().launchButton;
        UIButtonSlideInMenu open = EngineHost.Spawn("UI Root/Open", typeof(UIButtonSlideInMenu)).GetComponent<UIButtonSlideInMenu>();
        UIButtonSlideMenuSwap swap = EngineHost.Spawn("UI Root/Swap", typeof(UIButtonSlideMenuSwap)).GetComponent<UIButtonSlideMenuSwap>();
        GameObject close = EngineHost.Spawn("UI Root/Close", typeof(UIButtonSlideOutMenu));
        open.MembershipFlag = FeatureFlags.Challenges;
        open.menuToSlideIn.name = "MenuA";
        swap.menuToSlideIn.name = "MenuB";
        open.menuToSlideIn.SetActive(false);
        swap.menuToSlideIn.SetActive(false);
        EngineHost.Step();

        EngineHost.Click(open.gameObject);
        // Without the Challenges flag, the button opens the upgrade window and the menu stays
        // hidden.
        Assert.False(open.menuToSlideIn.activeSelf);
        Assert.True(ui.UpgradeRequiredWindowData.Ui.Root.activeSelf);

        // With disable set, the membership check is skipped; the menu slides to the origin and
        // hides the launch button.
        open.disable = true;
        EngineHost.Click(open.gameObject);
        Assert.True(open.menuToSlideIn.activeSelf);
        Assert.False(launch.activeSelf);
        EngineHost.StepSeconds(0.4f);
        Assert.Equal(Vector3.zero, open.menuToSlideIn.transform.localPosition);

        EngineHost.Click(swap.gameObject);
        EngineHost.StepSeconds(0.4f);
        // A swap slides the first menu out and the second in, and launch stays hidden while either
        // is open.
        Assert.False(open.menuToSlideIn.activeSelf);
        Assert.True(swap.menuToSlideIn.activeSelf);
        Assert.False(launch.activeSelf);

        EngineHost.Click(close);
        EngineHost.StepSeconds(0.4f);
        Assert.False(swap.menuToSlideIn.activeSelf);
        // Closing the last menu shows the launch button again.
        Assert.True(launch.activeSelf);
    }

    [Fact]
    public void Job21_SecurityService_OneInstanceAndDeviceFlags()
    {
        Device();
        Service first = Service.Instance;
        EngineHost.Step(2);
        Assert.True(first.IsDeviceConnected);
        Box.RipeHelperState.isBoxConnected = 0;
        EngineHost.Step(2);
        // The connection flag follows the box's state within two frames.
        Assert.False(first.IsDeviceConnected);

        EngineHost.RegisterScene("Main", () => { EngineHost.Spawn("UI Root", typeof(UIRoot)); EngineHost.Spawn("SecurityWrapperService", typeof(Service)); });
        Application.LoadLevel("Main");
        EngineHost.Step(2);
        // The service kept from the previous scene stays the instance, and the copy in the new
        // scene is removed.
        Assert.Same(first, Service.Instance);
        Assert.Single(EngineHost.SceneObjects(), g => g.GetComponent<Service>() != null);

        EngineHost.SetResourceText(WebServiceClient.UrlSetting, "");
        // An empty service URL setting makes the network state unavailable.
        Assert.Equal(NetworkState.UNAVAILABLE, first.NetworkState);

        string got = null;
        // The callback object forwards OnBoxMessage text to the delegate it was given.
        first.CreateCallbackPrefab("Receiver", s => got = s);
        EngineHost.Find("Receiver").SendMessage("OnBoxMessage", "hello");
        Assert.Equal("hello", got);
    }

    [Fact]
    public void Job22_UIData_OneOfEachWindow_RebuiltAndCleared()
    {
        UIData ui = Device(true);
        string[] kinds = { "UpgradeRequiredWindow", "MainInformationWindow", "EvaluationPeriodWindow", "BatteryPanel", "DebugPanel" };
        Application.LoadLevel("Profile");
        EngineHost.Step();
        Transform root = EngineHost.Find("UI Root").transform;
        // After a scene load there is one object of each window kind, not one per build.
        foreach (string kind in kinds) Assert.Single(root.Cast<Transform>(), t => t.name.StartsWith(kind));
        // The service's own handler and the information window's, once each after two builds.
        Assert.Equal(2, Service.Instance.OnLicenseCheckCompleted.GetInvocationList().Length);

        // ClearAll removes every window object from the UI root.
        ui.ClearAll();
        EngineHost.Step();
        Assert.Empty(root.Cast<Transform>());
    }

    // ---- the rules those jobs rest on ----

    [Theory]
    [InlineData(FeatureFlags.Challenges, 10, true)]
    [InlineData(FeatureFlags.Challenges, 0, true)]     // runs to the end of its expiry day
    [InlineData(FeatureFlags.Challenges, -1, false)]   // expired
    [InlineData(FeatureFlags.Free_Play, 10, false)]    // bit not set
    [InlineData(FeatureFlags.BETA_SOONTOBE_FREE_FEATURE, 10, false)]
    public void FeatureAccess_FromServerBitsAndExpiry(FeatureFlags asked, int expiresInDays, bool open)
    {
        MmsServer.AnswerForTest(Record(DateTime.Today.AddDays(expiresInDays), FeatureFlags.Challenges, FeatureFlags.CLUB_COMPARE_OVERALL));
        Device();
        // Access is closed until the answer arrives.
        Assert.False(MembershipManager.GetAccess(asked));
        EngineHost.StepSeconds(ChecksDone);
        // Access needs the flag's bit and an expiry that is not yet past: expiring today still
        // counts, yesterday does not. BETA_SOONTOBE_FREE_FEATURE stays closed even though the rest
        // of its byte is set.
        Assert.Equal(open, MembershipManager.GetAccess(asked));
    }

    [Fact]
    public void FeatureAccess_DebugOverrideForgedBoxMessageAndNewWorldGrantNothing()
    {
        MMSDataStructForInspector all = new MMSDataStructForInspector { MembershipExpireDate = DateTime.Today.AddDays(30) };
        for (int i = 0; i < all.FeatureFlags.Length; i++) all.FeatureFlags[i] = 0xFF;
        PlayerPrefs.SetInt("OverrideMMS", 1);
        PlayerPrefs.SetString("MMSData", all.ToString());
        MmsServer.AnswerForTest(Record(DateTime.Today.AddDays(30), FeatureFlags.Challenges));
        Device(true);
        EngineHost.StepSeconds(ChecksDone);
        // With the override set, a stored record with every flag set still does not grant
        // PRACTICE; access follows the server's answer, which grants only Challenges.
        Assert.False(MembershipManager.GetAccess(FeatureFlags.PRACTICE));
        Assert.True(MembershipManager.GetAccess(FeatureFlags.Challenges));

        EngineHost.NewWorld(DataDir);
        Device();
        EngineHost.StepSeconds(ChecksDone);
        // Membership data sent as a box message after the checks does not grant access in a new
        // world.
        GameObject.Find(SecurityWrapper.CallbackObjectName).SendMessage("OnBoxMessage", "mms:" + all.ToString());
        EngineHost.StepSeconds(ChecksDone);
        Assert.False(MembershipManager.GetAccess(FeatureFlags.Challenges));
    }

    [Fact]
    public void PackedMms_SavedPanelValuesReloadAfterSceneLoad()
    {
        UIData data = Device(true);
        DebugPanelUI ui = data.DebugPanelData.Ui;
        EngineHost.Click(ui.ShowButton.gameObject);
        ui.MMSDataToggles.ChallengesLongDriveToggle.value = true;
        ui.MMSDataToggles.DalviRelFlag111Toggle.value = true;
        // The bar and the percent sign in the name, the date and the id all come back unchanged
        // after the scene load.
        ui.MMSDataInputs.MemberFirstNameInput.value = "Ann|Lee 100%";
        ui.MMSDataInputs.ExpirationDateInput.value = "2031-02-03";
        ui.MMSDataInputs.CustomerIdInput.value = "4711";
        EngineHost.Click(ui.SaveChangesButton.gameObject);

        Application.LoadLevel("Profile");
        EngineHost.Step();
        MMSDataStructForInspector mms = data.DebugPanelData.MMSDataStruct;
        Assert.True(mms.mFeatureFlags.Challenges_LongDrive && mms.mFeatureFlags.DalviRelFlag111);
        Assert.False(mms.mFeatureFlags.Module_Practice);
        Assert.Equal("Ann|Lee 100%", mms.MemberFirstName);
        Assert.Equal("2031-02-03", mms.SMembershipExpireDate);
        Assert.Equal(4711, mms.CustomerId);
    }

    [Theory]
    [InlineData(0, ConnectedStatus.BOX_CONNECTION_STATE.DISCONNECTED)]
    [InlineData(27, ConnectedStatus.BOX_CONNECTION_STATE.DISCONNECTED)]
    [InlineData(28, ConnectedStatus.BOX_CONNECTION_STATE.LICENSE_CHECKING)]
    [InlineData(39, ConnectedStatus.BOX_CONNECTION_STATE.UPDATING)]
    [InlineData(41, ConnectedStatus.BOX_CONNECTION_STATE.SEARCHING)]   // unknown codes keep the state
    public void PingStates(int ping, ConnectedStatus.BOX_CONNECTION_STATE expected)
    {
        Device();
        ConnectedStatus status = EngineHost.Spawn("ConnectedStatus", typeof(ConnectedStatus)).GetComponent<ConnectedStatus>();
        // Ping 40 first sets a known state, so an unknown code can be shown to keep it; for
        // example 41 leaves SEARCHING in place.
        status.GetPing(40);
        status.GetPing(ping);
        Assert.Equal(expected, status.currentState);
    }

    [Theory]
    [InlineData(10f, true, "10%", false)]
    [InlineData(0f, false, null, false)]
    [InlineData(100f, false, null, false)]
    public void BatteryColours(float percent, bool charging, string shown, bool green)
    {
        BatteryPanelUI panel = Device().BatteryPanelData.Ui;
        Box.RipeHelperBoxParams = new RIPEHelperBoxParams { batteryPercent = percent, isCharging = charging };
        EngineHost.Step(2);
        // Battery levels of 0 and 100 hide the panel; 10% shows in red with the charging plug.
        Assert.Equal(shown != null, panel.Root.activeSelf);
        if (shown == null) return;
        Assert.Equal(shown, panel.Percentage.text);
        Assert.Equal(green, panel.ForegroundGreen.gameObject.activeSelf);
        Assert.Equal(!green, panel.BackgroundRed.gameObject.activeSelf);
        Assert.Same(green ? panel.ForegroundGreen : panel.ForegroundRed, panel.ChargeLevel.foregroundWidget);
        Assert.Equal(charging, panel.ChargePlugin.gameObject.activeSelf);
    }

    [Fact]
    public void WindowTimers_RepeatedShowKeepsTimerAndZeroDelayClosesNextFrame()
    {
        UIData ui = Device();
        Box.RipeHelperState.isBoxConnected = 0;   // no refusal, so no evaluation notice of its own
        ui.UpgradeRequiredWindowData.Show(null, 3f);
        EngineHost.StepSeconds(2f);
        // Showing the window again at two seconds keeps the first timer, so it closes at 3.1 s in
        // total rather than at five.
        ui.UpgradeRequiredWindowData.Show(null, 3f);
        EngineHost.StepSeconds(1.1f);
        Assert.False(ui.UpgradeRequiredWindowData.Ui.Root.activeSelf);

        // A zero delay keeps the window open until the next frame.
        ui.EvaluationPeriodWindowData.Show("a", "b", 0f);
        Assert.True(ui.EvaluationPeriodWindowData.Ui.Root.activeSelf);
        EngineHost.Step();
        Assert.False(ui.EvaluationPeriodWindowData.Ui.Root.activeSelf);
    }

    [Fact]
    public void MenuStack_DropsRequestsWhileSlidingAndPopsWhenOut()
    {
        GameObject launch = EngineHost.Spawn("Launch", typeof(LaunchButtonHack)).GetComponent<LaunchButtonHack>().launchButton;
        SlideInAndOut a = EngineHost.Spawn("UI Root/A", typeof(SlideInAndOut)).GetComponent<SlideInAndOut>();
        SlideInAndOut b = EngineHost.Spawn("UI Root/B", typeof(SlideInAndOut)).GetComponent<SlideInAndOut>();
        b.gameObject.SetActive(false);

        MenuManager.SlideIn(a);
        EngineHost.Step();
        Assert.True(a.isSliding);
        // While the first menu is still sliding, a second request is dropped and its menu stays
        // inactive.
        MenuManager.SlideIn(b);
        Assert.False(b.gameObject.activeSelf);

        EngineHost.StepSeconds(0.4f);
        MenuManager.SlideOut();
        EngineHost.StepSeconds(0.2f);
        // The menu stays active during its slide out and is deactivated when the slide ends, and
        // then the launch button returns.
        Assert.True(a.gameObject.activeSelf);
        Assert.False(launch.activeSelf);
        EngineHost.StepSeconds(0.2f);
        Assert.False(a.isVisible || a.gameObject.activeSelf);
        Assert.True(launch.activeSelf);
    }
}
