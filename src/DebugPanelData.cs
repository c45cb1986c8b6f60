/*
 * Backs an in-game debug panel that shows, edits and saves the membership data block and its
 * feature flags, and offers device actions such as arm, disarm, connect and a simulated shot.
 * SignOnEvents wires the buttons and must run before Show, because Show registers the popup
 * delegate that SignOnEvents creates. Show loads the current device data into MMSDataStruct,
 * copies it into the toggles and inputs, and collects the connect-panel buttons. Save Changes
 * reads the controls back into MMSDataStruct, serializes it, stores it in PlayerPrefs and writes
 * it to the device. Update runs every frame, while Hide unhooks the popup and toggle listeners and
 * stops the counters from refreshing.
 */
using System.Collections.Generic;
using UnityEngine;
using DalviRel.Security;
using DalviRel.Security.Win;
using es2AppLog;


/// <summary>
/// Serializable so Unity can hold an instance as a field of a component and show it in the
/// inspector.
/// </summary>
[System.Serializable]
public class DebugPanelData
{
    /// <summary>
    /// Holds every control the panel reads or writes; UpdateValues returns at once while this is
    /// null.
    /// </summary>
    public DebugPanelUI Ui;
    /// <summary>
    /// Working copy of the data block: Show fills it from the device, SetMMSDataValues shows it and
    /// SaveChanges fills it from the controls before serializing it.
    /// </summary>
    public MMSDataStructForInspector MMSDataStruct;
    /// <summary>
    /// Separate copy used only by the Save As Default and Load Default buttons, so editing it never
    /// touches the working copy.
    /// </summary>
    public MMSDataStructForInspector DefaultMMSDataStruct;
    /// <summary>
    /// Only read by SetMMSDataValues to set the override toggle; the saved override value comes
    /// from the toggle itself.
    /// </summary>
    public bool OverrideMMSData = false;

    /// <summary>
    /// Kept in a field so the same instance can be added in Show and removed in Hide; a new
    /// instance would not match the one already in the list.
    /// </summary>
    EventDelegate popUpListEventDelegate;

    /// <summary>
    /// Starts true and is set to true again by every Show, so the first popup change event after
    /// the panel opens is swallowed and only later ones change the selected server.
    /// </summary>
    bool _ignorePopupListEvent = true;
    /// <summary>
    /// Set by Hide and cleared by Show; UpdateValues checks it so the counters stop refreshing
    /// while the panel is closed.
    /// </summary>
    bool _isHidden;
    /// <summary>
    /// Listeners on the children of the connect panel, collected in Show and reused as a fixed pool
    /// of device buttons, one per found device.
    /// </summary>
    List<UIEventListener> _connectButtons = new List<UIEventListener>();

    /// <summary>
    /// Time.time of the last connection-panel refresh, or of the last Show, which sets it so the
    /// first refresh waits a full interval.
    /// </summary>
    float _prevUpdateTime;
    /// <summary>
    /// Seconds between connection-panel refreshes, measured against Time.time.
    /// </summary>
    float _updateInterval = 2f;

    /// <summary>
    /// Called every frame by its owner: the shot counters refresh each call, the device list only
    /// once per interval while the connect panel is open.
    /// </summary>
    public void Update()
    {
        UpdateValues();
        // With _prevUpdateTime at 10.0 and an interval of 2, a call at 11.5 skips the refresh and
        // a call at 12.1 refreshes and moves the mark to 12.1.
        if(Ui.ConnectionPanel.activeSelf && Time.time - _prevUpdateTime > _updateInterval)
        {
            UpdateConnectionPanel();
            _prevUpdateTime = Time.time;
        }
    }

    /// <summary>
    /// Each assignment replaces any earlier click handler rather than adding to it, so calling this
    /// twice leaves one handler per button.
    /// </summary>
    public void SignOnEvents()
    {
        Ui.ShowButton.onClick = OnShowButtonClicked;
        Ui.CloseButton.onClick = OnHideButtonClicked;
        Ui.SaveChangesButton.onClick = OnSaveChangesClick;
        Ui.SaveAsDefaultButton.onClick = OnSaveAsDefaultClick;
        Ui.LoadDefaultButton.onClick = OnLoadDefaultClick;
        Ui.SendCurrentLogsButton.onClick = OnSendCurrentLogsClick;
        Ui.SendPrevLogsButton.onClick = OnSendPreviousLogsClick;
        Ui.ArmBoxButton.onClick = OnArmBoxButtonClick;
        Ui.DisarmBoxButton.onClick = OnDisarmBoxButtonClick;
        Ui.MakeShotButton.onClick = OnMakeShotButtonClick;
        Ui.ConnectToButton.onClick = OnConnectToButtonClick;
        // The connect button carries a false parameter, while the device buttons built in
        // UpdateConnectionPanel carry a box name that OnConnectToDeviceClick casts to string.
        Ui.ConnectToButton.parameter = false;

        // Created here and only attached to the popup in Show, so this method has to run first.
        popUpListEventDelegate = new EventDelegate(OnMMSServerChanged);
    }

    /// <summary>
    /// The interval mark is reset even when the panel is already open, which delays the next
    /// device-list refresh; the rest runs only on the closed-to-open transition.
    /// </summary>
    public void Show()
    {
        _prevUpdateTime = Time.time;
        if (Ui.Panel.activeSelf) return;

        _isHidden = false;
        // Armed again on every open so the first change event the popup raises afterwards is not
        // taken as a server choice.
        _ignorePopupListEvent = true;
        Ui.Panel.SetActive(true);

        // The popup list is filled from the server table keys only once, when it has no items, so
        // later opens keep whatever items it already holds.
        if (Ui.MMSServerPopupList.items == null || Ui.MMSServerPopupList.items.Count == 0)
        {
            Ui.MMSServerPopupList.items = new List<string>(SecurityWrapper.Instance.MMSServerList.Keys);
        }

        Ui.MMSServerPopupList.onChange.Add(popUpListEventDelegate);
        Ui.MMSServiceInput.value = SecurityWrapper.Instance.SelectedMMSService;

        // Order matters: device data is copied into MMSDataStruct before the controls are filled
        // from it, and UpdateValues runs only after _isHidden was cleared, since it returns while
        // hidden.
        UpdateLocalMMSData();
        SetMMSDataValues(MMSDataStruct);
        UpdateValues();

        // Auto connect button
        Ui.AutoConnectionToggle.value = Security.SecurityWrapperService.Instance.Options.AutoConnection;
        // Removed again in Hide so repeated Show and Hide cycles do not stack handlers on the
        // toggle.
        EventDelegate.Add(Ui.AutoConnectionToggle.onChange, OnAutoConnectionClicked);

        // Connect Panel
        Transform connectPanelTransform = Ui.ConnectionPanel.transform.GetChild(0);
        // Cleared first so reopening the panel does not add the same listeners twice; the loop
        // then takes one listener from each child of the first child, in child order.
        _connectButtons.Clear();

        for(int i = 0; i < connectPanelTransform.childCount; i++)
        {
            // GetComponent returns null for a child without a UIEventListener, and that null is
            // stored in the list as it is.
            _connectButtons.Add(connectPanelTransform.GetChild(i).GetComponent<UIEventListener>());
        }
    }

    /// <summary>
    /// Unhooks the popup delegate and the toggle handler that Show added, so events from these
    /// controls are ignored while the panel is closed.
    /// </summary>
    public void Hide()
    {
        _isHidden = true;
        Ui.MMSServerPopupList.onChange.Remove(popUpListEventDelegate);
        EventDelegate.Remove(Ui.AutoConnectionToggle.onChange, OnAutoConnectionClicked);
        Ui.Panel.SetActive(false);
    }

    #region Local Methods

    /// <summary>
    /// Copies the device's current data block field by field into the working copy; with no device
    /// data or no flag array it returns and the working copy keeps its earlier values.
    /// </summary>
    void UpdateLocalMMSData()
    {
        MMSData data = SecurityWrapper.Instance.CurrentDeviceMMSData;

        if(data == null || data.FeatureFlags == null) return;

        // Loads the raw flags into the flag object and reads them back, so FeatureFlags holds the
        // flag object's own form of the bits and both stay in step.
        MMSDataStruct.mFeatureFlags.SetBitArray(data.FeatureFlags);
        MMSDataStruct.FeatureFlags = MMSDataStruct.mFeatureFlags.GetBitArray();

        MMSDataStruct.CustomerId = data.CustomerID;
        MMSDataStruct.DataFormatVersion = data.DataFormatVersion;
        MMSDataStruct.DeviceStatusFlag = data.DeviceStatusFlag;
        MMSDataStruct.EsnVerificationCode = data.ESNVerificationCode;
        MMSDataStruct.FirstUseDate = data.FirstUseDate;
        MMSDataStruct.GraceDays = data.GraceDays;
        MMSDataStruct.InitialRegistrationDate = data.InitialRegistrationDate;
        MMSDataStruct.MemberFirstName = data.MemberFirstName;
        MMSDataStruct.MemberLastName = data.MemberLastName;
        MMSDataStruct.MemberPhone = data.MemberPhone;
        MMSDataStruct.MembershipExpireDate = data.MembershipExpireDate;
        MMSDataStruct.MembershipPackDate = data.MembershipPackDate;
        MMSDataStruct.MembershipName = data.MembershipName;
        MMSDataStruct.MembershipType = data.MembershipType;
        MMSDataStruct.NewSystemGraceDays = data.NewSystemGraceDays;
        MMSDataStruct.NewUnit = data.NewUnit;
        MMSDataStruct.QuickAccessCode = data.QuickAccessCode;
        MMSDataStruct.Registered = data.Registered;
        MMSDataStruct.TotalShotsTaken = data.TotalShotsTaken;
        MMSDataStruct.TotalShotsTakenLastUpdatedDate = data.TotalShotsTakenLastUpdatedDate;
        MMSDataStruct.UnitType = data.UnitType;

    }

    /// <summary>
    /// Refreshes the three read-only counters; skipped while Ui is missing or the panel is hidden.
    /// </summary>
    void UpdateValues()
    {
        if(Ui == null) return;
        if(_isHidden) return;

        // Without device data the device counter keeps whatever text it already had instead of
        // being cleared.
        if(SecurityWrapper.Instance.CurrentDeviceMMSData != null)
        {
            Ui.DeviceTotalShotsCounter.text = SecurityWrapper.Instance.CurrentDeviceMMSData.TotalShotsTaken.ToString();
        }

        Ui.LocalTotalShotsCounter.text = SecurityWrapper.Instance.TotalShotsTaken.ToString();

        // ToShortDateString uses the current culture, so the shown format follows the system
        // settings.
        Ui.LastSaveDate.text = SecurityWrapper.Instance.TotalShotsLastSaveDate.ToShortDateString();
    }

    /// <summary>
    /// Pushes a data block into the controls, one toggle per flag and one input per field; the
    /// reverse mapping is SaveMMSFromPanelTo, and the two must list the same pairs or a save would
    /// drop or move a flag.
    /// </summary>
    void SetMMSDataValues(MMSDataStructForInspector mms)
    {
        Ui.MMSDataToggles.OverrideMmsDataToggle.value = OverrideMMSData;

        // Each toggle mirrors the flag of the same name in the flag object, and SaveMMSFromPanelTo
        // writes these same pairs back.
        Ui.MMSDataToggles.ModulePracticeToggle.value = mms.mFeatureFlags.Module_Practice;
        Ui.MMSDataToggles.ModuleChallengesToggle.value = mms.mFeatureFlags.Module_Challenges;
        Ui.MMSDataToggles.ModuleCoursePlayToggle.value = mms.mFeatureFlags.Module_CoursePlay;
        Ui.MMSDataToggles.ModuleGameImprovemenToggle.value = mms.mFeatureFlags.Module_GameImprovement;
        Ui.MMSDataToggles.ModuleProfileToggle.value = mms.mFeatureFlags.Module_Profile;
        Ui.MMSDataToggles.ModuleMenusToggle.value = mms.mFeatureFlags.Module_Menus;
        Ui.MMSDataToggles.ModuleSettingsToggle.value = mms.mFeatureFlags.Module_Settings;
        Ui.MMSDataToggles.ChallengesClosestToPinToggle.value = mms.mFeatureFlags.Challenges_ClosestToPin;
        Ui.MMSDataToggles.ChallengesLongDriveToggle.value = mms.mFeatureFlags.Challenges_LongDrive;
        Ui.MMSDataToggles.ChallengesTargetsToggle.value = mms.mFeatureFlags.Challenges_Targets;
        Ui.MMSDataToggles.ChallengesHitTheCartGuyToggle.value = mms.mFeatureFlags.Challenges_HitTheCartGuy;
        Ui.MMSDataToggles.ChallengesBreakingWindowsToggle.value = mms.mFeatureFlags.Challenges_BreakingWindows;
        Ui.MMSDataToggles.ChallengesBattleshipToggle.value = mms.mFeatureFlags.Challenges_Battleship;
        Ui.MMSDataToggles.MenusSessionHistoryToggle.value = mms.mFeatureFlags.Menus_SessionHistory;
        Ui.MMSDataToggles.MenusNumericDisplayToggle.value = mms.mFeatureFlags.Menus_NumericDisplay;
        Ui.MMSDataToggles.MenusSettingsToggle.value = mms.mFeatureFlags.Menus_Settings;
        Ui.MMSDataToggles.SettingsCameraAngleDynamicToggle.value = mms.mFeatureFlags.Settings_CameraAngle_Dynamic;
        Ui.MMSDataToggles.SettingsCameraAngleFirstPersonToggle.value = mms.mFeatureFlags.Settings_CameraAngle_FirstPerson;
        Ui.MMSDataToggles.SettingsCameraAngleDownRangeToggle.value = mms.mFeatureFlags.Settings_CameraAngle_DownRange;
        Ui.MMSDataToggles.SettingsCameraAngleFollowTheBallToggle.value = mms.mFeatureFlags.Settings_CameraAngle_FollowTheBall;
        Ui.MMSDataToggles.SettingsCameraAngle45DegreeToggle.value = mms.mFeatureFlags.Settings_CameraAngle_45Degree;
        Ui.MMSDataToggles.SettingsTracersAllShotsToggle.value = mms.mFeatureFlags.Settings_Tracers_AllShots;
        Ui.MMSDataToggles.SettingsTracersLast5Toggle.value = mms.mFeatureFlags.Settings_Tracers_Last5;
        Ui.MMSDataToggles.SettingsTracersSingleShotToggle.value = mms.mFeatureFlags.Settings_Tracers_SingleShot;
        Ui.MMSDataToggles.SettingsGroundConditionsNormalToggle.value = mms.mFeatureFlags.Settings_GroundConditions_Normal;
        Ui.MMSDataToggles.SettingsGroundConditionsSoftToggle.value = mms.mFeatureFlags.Settings_GroundConditions_Soft;
        Ui.MMSDataToggles.SettingsGroundConditionsFirmToggle.value = mms.mFeatureFlags.Settings_GroundConditions_Firm;
        Ui.MMSDataToggles.SettingsEnvironmentalWindToggle.value = mms.mFeatureFlags.Settings_Environmental_Wind;
        Ui.MMSDataToggles.SettingsEnvironmentalHumidityToggle.value = mms.mFeatureFlags.Settings_Environmental_Humidity;
        Ui.MMSDataToggles.SettingsEnvironmentalAltitudeToggle.value = mms.mFeatureFlags.Settings_Environmental_Altitude;
        Ui.MMSDataToggles.SettingsGolferOrientationToggle.value = mms.mFeatureFlags.Settings_GolferOrientation;
        Ui.MMSDataToggles.SettingsSideSpinSideAxisToggle.value = mms.mFeatureFlags.Settings_SideSpinSideAxis;
        Ui.MMSDataToggles.ProfileMainToggle.value = mms.mFeatureFlags.Profile_Main;
        Ui.MMSDataToggles.ProfileHistoryToggle.value = mms.mFeatureFlags.Profile_History;
        Ui.MMSDataToggles.ProfileClubsToggle.value = mms.mFeatureFlags.Profile_About;
        Ui.MMSDataToggles.ProfileStatsToggle.value = mms.mFeatureFlags.Profile_Stats;
        Ui.MMSDataToggles.ProfileSelviZo360LinkToggle.value = mms.mFeatureFlags.Profile_SelviZo360Link;
        Ui.MMSDataToggles.CoursePlayWGTCTTHSingleToggle.value = mms.mFeatureFlags.CoursePlay_WGT_CTTH_SingleCourse;
        Ui.MMSDataToggles.CoursePlayWGTCTTHAllToggle.value = mms.mFeatureFlags.CoursePlay_WGT_CTTH_AllCourses;
        Ui.MMSDataToggles.CoursePlayWGTStrokePlayAllToggle.value = mms.mFeatureFlags.CoursePlay_WGT_StrokePlay_AllCourses;
        Ui.MMSDataToggles.CoursePlayWGTFeatureFlag1Toggle.value = mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag1;
        Ui.MMSDataToggles.CoursePlayWGTFeatureFlag2Toggle.value = mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag2;
        Ui.MMSDataToggles.CoursePlayTruGolfTeaserWareToggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_TeaserWare;
        Ui.MMSDataToggles.CoursePlayTruGolfConsumerSubscriptionToggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_ConsumerSubscription;
        Ui.MMSDataToggles.CoursePlayTruGolfCommercialSubscriptionToggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CommercialSubscribtion;
        Ui.MMSDataToggles.CoursePlayTruGolfFutureToggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_Future;
        Ui.MMSDataToggles.CoursePlayTruGolfStandardPack0Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_StandardPack0;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack1Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack1;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack2Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack2;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack3Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack3;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack4Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack4;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack5Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack5;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack6Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack6;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack7Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack7;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack8Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack8;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack9Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack9_future;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack10Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack10_future;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack11Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack11_future;
        Ui.MMSDataToggles.CoursePlayTruGolfCoursePack12Toggle.value = mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack12_future;
        Ui.MMSDataToggles.GameImprovementFittingCenterToggle.value = mms.mFeatureFlags.GameImprovement_FittingCenter;
        Ui.MMSDataToggles.GameImprovementSkyProToggle.value = mms.mFeatureFlags.GameImprovement_SkyPro;
        Ui.MMSDataToggles.CoursePlayPerfectGolfConsumerMembershipToggle.value = mms.mFeatureFlags.CoursePlay_PerfectGolf_ConsumerMembership;
        Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag1Toggle.value = mms.mFeatureFlags.CoursePlay_PerfectGolf_FutureFlag1;
        Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag2Toggle.value = mms.mFeatureFlags.CoursePlay_PerfectGolf_FutureFlag2;
        Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag3Toggle.value = mms.mFeatureFlags.CoursePlay_PerfectGolf_FutureFlag3;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFullToggle.value = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FullMembershipNoRestrictions;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag1Toggle.value = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag1;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag2Toggle.value = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag2;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag3Toggle.value = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag3;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag4Toggle.value = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag4;
        Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag5Toggle.value = mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag5;
        Ui.MMSDataToggles.CoursePlayTBD1Toggle.value = mms.mFeatureFlags.CoursePlay_TBD_1;
        Ui.MMSDataToggles.CoursePlayTBD2Toggle.value = mms.mFeatureFlags.CoursePlay_TBD_2;
        Ui.MMSDataToggles.CoursePlayTBD3Toggle.value = mms.mFeatureFlags.CoursePlay_TBD_3;
        Ui.MMSDataToggles.CoursePlayTBD4Toggle.value = mms.mFeatureFlags.CoursePlay_TBD_4;
        Ui.MMSDataToggles.ModuleClubCompareToggle.value = mms.mFeatureFlags.Module_ClubCompare;


        // The numbered flags map one to one by number, toggle N to flag N, following the named
        // flags above.
        Ui.MMSDataToggles.DalviRelFlag76Toggle.value = mms.mFeatureFlags.DalviRelFlag76;
        Ui.MMSDataToggles.DalviRelFlag77Toggle.value = mms.mFeatureFlags.DalviRelFlag77;
        Ui.MMSDataToggles.DalviRelFlag78Toggle.value = mms.mFeatureFlags.DalviRelFlag78;
        Ui.MMSDataToggles.DalviRelFlag79Toggle.value = mms.mFeatureFlags.DalviRelFlag79;
        Ui.MMSDataToggles.DalviRelFlag80Toggle.value = mms.mFeatureFlags.DalviRelFlag80;
        Ui.MMSDataToggles.DalviRelFlag81Toggle.value = mms.mFeatureFlags.DalviRelFlag81;
        Ui.MMSDataToggles.DalviRelFlag82Toggle.value = mms.mFeatureFlags.DalviRelFlag82;
        Ui.MMSDataToggles.DalviRelFlag83Toggle.value = mms.mFeatureFlags.DalviRelFlag83;
        Ui.MMSDataToggles.DalviRelFlag84Toggle.value = mms.mFeatureFlags.DalviRelFlag84;
        Ui.MMSDataToggles.DalviRelFlag85Toggle.value = mms.mFeatureFlags.DalviRelFlag85;
        Ui.MMSDataToggles.DalviRelFlag86Toggle.value = mms.mFeatureFlags.DalviRelFlag86;
        Ui.MMSDataToggles.DalviRelFlag87Toggle.value = mms.mFeatureFlags.DalviRelFlag87;
        Ui.MMSDataToggles.DalviRelFlag88Toggle.value = mms.mFeatureFlags.DalviRelFlag88;
        Ui.MMSDataToggles.DalviRelFlag89Toggle.value = mms.mFeatureFlags.DalviRelFlag89;
        Ui.MMSDataToggles.DalviRelFlag90Toggle.value = mms.mFeatureFlags.DalviRelFlag90;
        Ui.MMSDataToggles.DalviRelFlag91Toggle.value = mms.mFeatureFlags.DalviRelFlag91;
        Ui.MMSDataToggles.DalviRelFlag92Toggle.value = mms.mFeatureFlags.DalviRelFlag92;
        Ui.MMSDataToggles.DalviRelFlag93Toggle.value = mms.mFeatureFlags.DalviRelFlag93;
        Ui.MMSDataToggles.DalviRelFlag94Toggle.value = mms.mFeatureFlags.DalviRelFlag94;
        Ui.MMSDataToggles.DalviRelFlag95Toggle.value = mms.mFeatureFlags.DalviRelFlag95;
        Ui.MMSDataToggles.DalviRelFlag96Toggle.value = mms.mFeatureFlags.DalviRelFlag96;
        Ui.MMSDataToggles.DalviRelFlag97Toggle.value = mms.mFeatureFlags.DalviRelFlag97;
        Ui.MMSDataToggles.DalviRelFlag98Toggle.value = mms.mFeatureFlags.DalviRelFlag98;
        Ui.MMSDataToggles.DalviRelFlag99Toggle.value = mms.mFeatureFlags.DalviRelFlag99;
        Ui.MMSDataToggles.DalviRelFlag100Toggle.value = mms.mFeatureFlags.DalviRelFlag100;
        Ui.MMSDataToggles.DalviRelFlag101Toggle.value = mms.mFeatureFlags.DalviRelFlag101;
        Ui.MMSDataToggles.DalviRelFlag102Toggle.value = mms.mFeatureFlags.DalviRelFlag102;
        Ui.MMSDataToggles.DalviRelFlag103Toggle.value = mms.mFeatureFlags.DalviRelFlag103;
        Ui.MMSDataToggles.DalviRelFlag104Toggle.value = mms.mFeatureFlags.DalviRelFlag104;
        Ui.MMSDataToggles.DalviRelFlag105Toggle.value = mms.mFeatureFlags.DalviRelFlag105;
        Ui.MMSDataToggles.DalviRelFlag106Toggle.value = mms.mFeatureFlags.DalviRelFlag106;
        Ui.MMSDataToggles.DalviRelFlag107Toggle.value = mms.mFeatureFlags.DalviRelFlag107;
        Ui.MMSDataToggles.DalviRelFlag108Toggle.value = mms.mFeatureFlags.DalviRelFlag108;
        Ui.MMSDataToggles.DalviRelFlag109Toggle.value = mms.mFeatureFlags.DalviRelFlag109;
        Ui.MMSDataToggles.DalviRelFlag110Toggle.value = mms.mFeatureFlags.DalviRelFlag110;
        Ui.MMSDataToggles.DalviRelFlag111Toggle.value = mms.mFeatureFlags.DalviRelFlag111;

        Ui.MMSDataToggles.RegisteredToggle.value = mms.Registered;
        Ui.MMSDataToggles.NewUnitToggle.value = mms.NewUnit;

        // The date inputs use the string forms of the dates, and a null string is shown as empty
        // text rather than passing null to the input.
        Ui.MMSDataInputs.LastLicenseCheckDateInput.value = mms.SMembershipPackDate ?? "";
        Ui.MMSDataInputs.ExpirationDateInput.value = mms.SMembershipExpireDate ?? "";
        Ui.MMSDataInputs.InitialRegistrationDateInput.value = mms.SInitialRegistrationDate ?? "";
        Ui.MMSDataInputs.FirstUseDateInput.value = mms.SFirstUseDate ?? "";
        Ui.MMSDataInputs.TotalShotsSaveDateInput.value = mms.STotalShotsTakenLastUpdatedDate ?? "";
        // Numeric fields are shown with ToString and are parsed back by ConvertToInt when saving.
        Ui.MMSDataInputs.CustomerIdInput.value = mms.CustomerId.ToString();
        Ui.MMSDataInputs.MembershipTypeInput.value = mms.MembershipType.ToString();
        Ui.MMSDataInputs.MembershipNameInput.value = mms.MembershipName ?? "";
        Ui.MMSDataInputs.UnitTypeInput.value = mms.UnitType ?? "";
        Ui.MMSDataInputs.QuickAccessCodeInput.value = mms.QuickAccessCode ?? "";
        Ui.MMSDataInputs.MemberFirstNameInput.value = mms.MemberFirstName ?? "";
        Ui.MMSDataInputs.MemberLastNameInput.value = mms.MemberLastName ?? "";
        Ui.MMSDataInputs.MemberPhoneInput.value = mms.MemberPhone ?? "";
        Ui.MMSDataInputs.EsnVerificationCodeInput.value = mms.EsnVerificationCode ?? "";
        Ui.MMSDataInputs.DeviceStatusInput.value = mms.DeviceStatusFlag.ToString();
        Ui.MMSDataInputs.GraceDaysInput.value = mms.GraceDays.ToString();
        Ui.MMSDataInputs.NewSystemGraceDaysInput.value = mms.NewSystemGraceDays.ToString();
        Ui.MMSDataInputs.TotalShotsTakenInput.value = mms.TotalShotsTaken.ToString();
    }

    /// <summary>
    /// Reads every toggle and input back into the given block, so the same method serves both the
    /// working copy and the default copy.
    /// </summary>
    void SaveMMSFromPanelTo(MMSDataStructForInspector mms)
    {
        // Save Bit Flags
        mms.mFeatureFlags.Module_Practice = Ui.MMSDataToggles.ModulePracticeToggle.value;
        // Flags are written to the flag object one by one; the packed FeatureFlags array is only
        // rebuilt at the end.
        mms.mFeatureFlags.Module_Challenges = Ui.MMSDataToggles.ModuleChallengesToggle.value;
        mms.mFeatureFlags.Module_CoursePlay = Ui.MMSDataToggles.ModuleCoursePlayToggle.value;
        mms.mFeatureFlags.Module_GameImprovement = Ui.MMSDataToggles.ModuleGameImprovemenToggle.value;
        mms.mFeatureFlags.Module_Profile = Ui.MMSDataToggles.ModuleProfileToggle.value;
        mms.mFeatureFlags.Module_Menus = Ui.MMSDataToggles.ModuleMenusToggle.value;
        mms.mFeatureFlags.Module_Settings = Ui.MMSDataToggles.ModuleSettingsToggle.value;
        mms.mFeatureFlags.Challenges_ClosestToPin = Ui.MMSDataToggles.ChallengesClosestToPinToggle.value;
        mms.mFeatureFlags.Challenges_LongDrive = Ui.MMSDataToggles.ChallengesLongDriveToggle.value;
        mms.mFeatureFlags.Challenges_Targets = Ui.MMSDataToggles.ChallengesTargetsToggle.value;
        mms.mFeatureFlags.Challenges_HitTheCartGuy = Ui.MMSDataToggles.ChallengesHitTheCartGuyToggle.value;
        mms.mFeatureFlags.Challenges_BreakingWindows = Ui.MMSDataToggles.ChallengesBreakingWindowsToggle.value;
        mms.mFeatureFlags.Challenges_Battleship = Ui.MMSDataToggles.ChallengesBattleshipToggle.value;
        mms.mFeatureFlags.Menus_SessionHistory = Ui.MMSDataToggles.MenusSessionHistoryToggle.value;
        mms.mFeatureFlags.Menus_NumericDisplay = Ui.MMSDataToggles.MenusNumericDisplayToggle.value;
        mms.mFeatureFlags.Menus_Settings = Ui.MMSDataToggles.MenusSettingsToggle.value;
        mms.mFeatureFlags.Settings_CameraAngle_Dynamic = Ui.MMSDataToggles.SettingsCameraAngleDynamicToggle.value;
        mms.mFeatureFlags.Settings_CameraAngle_FirstPerson = Ui.MMSDataToggles.SettingsCameraAngleFirstPersonToggle.value;
        mms.mFeatureFlags.Settings_CameraAngle_DownRange = Ui.MMSDataToggles.SettingsCameraAngleDownRangeToggle.value;
        mms.mFeatureFlags.Settings_CameraAngle_FollowTheBall = Ui.MMSDataToggles.SettingsCameraAngleFollowTheBallToggle.value;
        mms.mFeatureFlags.Settings_CameraAngle_45Degree = Ui.MMSDataToggles.SettingsCameraAngle45DegreeToggle.value;
        mms.mFeatureFlags.Settings_Tracers_AllShots = Ui.MMSDataToggles.SettingsTracersAllShotsToggle.value;
        mms.mFeatureFlags.Settings_Tracers_Last5 = Ui.MMSDataToggles.SettingsTracersLast5Toggle.value;
        mms.mFeatureFlags.Settings_Tracers_SingleShot = Ui.MMSDataToggles.SettingsTracersSingleShotToggle.value;
        mms.mFeatureFlags.Settings_GroundConditions_Normal = Ui.MMSDataToggles.SettingsGroundConditionsNormalToggle.value;
        mms.mFeatureFlags.Settings_GroundConditions_Soft = Ui.MMSDataToggles.SettingsGroundConditionsSoftToggle.value;
        mms.mFeatureFlags.Settings_GroundConditions_Firm = Ui.MMSDataToggles.SettingsGroundConditionsFirmToggle.value;
        mms.mFeatureFlags.Settings_Environmental_Wind = Ui.MMSDataToggles.SettingsEnvironmentalWindToggle.value;
        mms.mFeatureFlags.Settings_Environmental_Humidity = Ui.MMSDataToggles.SettingsEnvironmentalHumidityToggle.value;
        mms.mFeatureFlags.Settings_Environmental_Altitude = Ui.MMSDataToggles.SettingsEnvironmentalAltitudeToggle.value;
        mms.mFeatureFlags.Settings_GolferOrientation = Ui.MMSDataToggles.SettingsGolferOrientationToggle.value;
        mms.mFeatureFlags.Settings_SideSpinSideAxis = Ui.MMSDataToggles.SettingsSideSpinSideAxisToggle.value;
        mms.mFeatureFlags.Profile_Main = Ui.MMSDataToggles.ProfileMainToggle.value;
        mms.mFeatureFlags.Profile_History = Ui.MMSDataToggles.ProfileHistoryToggle.value;
        mms.mFeatureFlags.Profile_About = Ui.MMSDataToggles.ProfileClubsToggle.value;
        mms.mFeatureFlags.Profile_Stats = Ui.MMSDataToggles.ProfileStatsToggle.value;
        mms.mFeatureFlags.Profile_SelviZo360Link = Ui.MMSDataToggles.ProfileSelviZo360LinkToggle.value;
        mms.mFeatureFlags.CoursePlay_WGT_CTTH_SingleCourse = Ui.MMSDataToggles.CoursePlayWGTCTTHSingleToggle.value;
        mms.mFeatureFlags.CoursePlay_WGT_CTTH_AllCourses = Ui.MMSDataToggles.CoursePlayWGTCTTHAllToggle.value;
        mms.mFeatureFlags.CoursePlay_WGT_StrokePlay_AllCourses = Ui.MMSDataToggles.CoursePlayWGTStrokePlayAllToggle.value;
        mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag1 = Ui.MMSDataToggles.CoursePlayWGTFeatureFlag1Toggle.value;
        mms.mFeatureFlags.CoursePlay_WGT_FeatureFlag2 = Ui.MMSDataToggles.CoursePlayWGTFeatureFlag2Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_TeaserWare = Ui.MMSDataToggles.CoursePlayTruGolfTeaserWareToggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_ConsumerSubscription = Ui.MMSDataToggles.CoursePlayTruGolfConsumerSubscriptionToggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CommercialSubscribtion = Ui.MMSDataToggles.CoursePlayTruGolfCommercialSubscriptionToggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_Future = Ui.MMSDataToggles.CoursePlayTruGolfFutureToggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_StandardPack0 = Ui.MMSDataToggles.CoursePlayTruGolfStandardPack0Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack1 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack1Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack2 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack2Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack3 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack3Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack4 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack4Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack5 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack5Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack6 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack6Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack7 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack7Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack8 = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack8Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack9_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack9Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack10_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack10Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack11_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack11Toggle.value;
        mms.mFeatureFlags.CoursePlay_TruGolf_CoursePack12_future = Ui.MMSDataToggles.CoursePlayTruGolfCoursePack12Toggle.value;
        mms.mFeatureFlags.GameImprovement_FittingCenter = Ui.MMSDataToggles.GameImprovementFittingCenterToggle.value;
        mms.mFeatureFlags.GameImprovement_SkyPro = Ui.MMSDataToggles.GameImprovementSkyProToggle.value;
        mms.mFeatureFlags.CoursePlay_PerfectGolf_ConsumerMembership = Ui.MMSDataToggles.CoursePlayPerfectGolfConsumerMembershipToggle.value;
        mms.mFeatureFlags.CoursePlay_PerfectGolf_FutureFlag1 = Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag1Toggle.value;
        mms.mFeatureFlags.CoursePlay_PerfectGolf_FutureFlag2 = Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag2Toggle.value;
        mms.mFeatureFlags.CoursePlay_PerfectGolf_FutureFlag3 = Ui.MMSDataToggles.CoursePlayPerfectGolfFeatureFlag3Toggle.value;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FullMembershipNoRestrictions = Ui.MMSDataToggles.CoursePlayProTeeUnitedFullToggle.value;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag1 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag1Toggle.value;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag2 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag2Toggle.value;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag3 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag3Toggle.value;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag4 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag4Toggle.value;
        mms.mFeatureFlags.CoursePlay_ProTeeUnited_FutureFlag5 = Ui.MMSDataToggles.CoursePlayProTeeUnitedFeatureFlag5Toggle.value;
        mms.mFeatureFlags.CoursePlay_TBD_1 = Ui.MMSDataToggles.CoursePlayTBD1Toggle.value;
        mms.mFeatureFlags.CoursePlay_TBD_2 = Ui.MMSDataToggles.CoursePlayTBD2Toggle.value;
        mms.mFeatureFlags.CoursePlay_TBD_3 = Ui.MMSDataToggles.CoursePlayTBD3Toggle.value;
        mms.mFeatureFlags.CoursePlay_TBD_4 = Ui.MMSDataToggles.CoursePlayTBD4Toggle.value;
        mms.mFeatureFlags.Module_ClubCompare = Ui.MMSDataToggles.ModuleClubCompareToggle.value;
        mms.mFeatureFlags.DalviRelFlag76 = Ui.MMSDataToggles.DalviRelFlag76Toggle.value;
        mms.mFeatureFlags.DalviRelFlag77 = Ui.MMSDataToggles.DalviRelFlag77Toggle.value;
        mms.mFeatureFlags.DalviRelFlag78 = Ui.MMSDataToggles.DalviRelFlag78Toggle.value;
        mms.mFeatureFlags.DalviRelFlag79 = Ui.MMSDataToggles.DalviRelFlag79Toggle.value;
        mms.mFeatureFlags.DalviRelFlag80 = Ui.MMSDataToggles.DalviRelFlag80Toggle.value;
        mms.mFeatureFlags.DalviRelFlag81 = Ui.MMSDataToggles.DalviRelFlag81Toggle.value;
        mms.mFeatureFlags.DalviRelFlag82 = Ui.MMSDataToggles.DalviRelFlag82Toggle.value;
        mms.mFeatureFlags.DalviRelFlag83 = Ui.MMSDataToggles.DalviRelFlag83Toggle.value;
        mms.mFeatureFlags.DalviRelFlag84 = Ui.MMSDataToggles.DalviRelFlag84Toggle.value;
        mms.mFeatureFlags.DalviRelFlag85 = Ui.MMSDataToggles.DalviRelFlag85Toggle.value;
        mms.mFeatureFlags.DalviRelFlag86 = Ui.MMSDataToggles.DalviRelFlag86Toggle.value;
        mms.mFeatureFlags.DalviRelFlag87 = Ui.MMSDataToggles.DalviRelFlag87Toggle.value;
        mms.mFeatureFlags.DalviRelFlag88 = Ui.MMSDataToggles.DalviRelFlag88Toggle.value;
        mms.mFeatureFlags.DalviRelFlag89 = Ui.MMSDataToggles.DalviRelFlag89Toggle.value;
        mms.mFeatureFlags.DalviRelFlag90 = Ui.MMSDataToggles.DalviRelFlag90Toggle.value;
        mms.mFeatureFlags.DalviRelFlag91 = Ui.MMSDataToggles.DalviRelFlag91Toggle.value;
        mms.mFeatureFlags.DalviRelFlag92 = Ui.MMSDataToggles.DalviRelFlag92Toggle.value;
        mms.mFeatureFlags.DalviRelFlag93 = Ui.MMSDataToggles.DalviRelFlag93Toggle.value;
        mms.mFeatureFlags.DalviRelFlag94 = Ui.MMSDataToggles.DalviRelFlag94Toggle.value;
        mms.mFeatureFlags.DalviRelFlag95 = Ui.MMSDataToggles.DalviRelFlag95Toggle.value;
        mms.mFeatureFlags.DalviRelFlag96 = Ui.MMSDataToggles.DalviRelFlag96Toggle.value;
        mms.mFeatureFlags.DalviRelFlag97 = Ui.MMSDataToggles.DalviRelFlag97Toggle.value;
        mms.mFeatureFlags.DalviRelFlag98 = Ui.MMSDataToggles.DalviRelFlag98Toggle.value;
        mms.mFeatureFlags.DalviRelFlag99 = Ui.MMSDataToggles.DalviRelFlag99Toggle.value;
        mms.mFeatureFlags.DalviRelFlag100 = Ui.MMSDataToggles.DalviRelFlag100Toggle.value;
        mms.mFeatureFlags.DalviRelFlag101 = Ui.MMSDataToggles.DalviRelFlag101Toggle.value;
        mms.mFeatureFlags.DalviRelFlag102 = Ui.MMSDataToggles.DalviRelFlag102Toggle.value;
        mms.mFeatureFlags.DalviRelFlag103 = Ui.MMSDataToggles.DalviRelFlag103Toggle.value;
        mms.mFeatureFlags.DalviRelFlag104 = Ui.MMSDataToggles.DalviRelFlag104Toggle.value;
        mms.mFeatureFlags.DalviRelFlag105 = Ui.MMSDataToggles.DalviRelFlag105Toggle.value;
        mms.mFeatureFlags.DalviRelFlag106 = Ui.MMSDataToggles.DalviRelFlag106Toggle.value;
        mms.mFeatureFlags.DalviRelFlag107 = Ui.MMSDataToggles.DalviRelFlag107Toggle.value;
        mms.mFeatureFlags.DalviRelFlag108 = Ui.MMSDataToggles.DalviRelFlag108Toggle.value;
        mms.mFeatureFlags.DalviRelFlag109 = Ui.MMSDataToggles.DalviRelFlag109Toggle.value;
        mms.mFeatureFlags.DalviRelFlag110 = Ui.MMSDataToggles.DalviRelFlag110Toggle.value;
        mms.mFeatureFlags.DalviRelFlag111 = Ui.MMSDataToggles.DalviRelFlag111Toggle.value;

        // Save Strings, etc
        mms.Registered = Ui.MMSDataToggles.RegisteredToggle.value;
        mms.NewUnit = Ui.MMSDataToggles.NewUnitToggle.value;

        // Date strings are stored as typed, with no check here, while the numeric inputs go
        // through ConvertToInt.
        mms.SMembershipPackDate = Ui.MMSDataInputs.LastLicenseCheckDateInput.value;
        mms.SMembershipExpireDate = Ui.MMSDataInputs.ExpirationDateInput.value;
        mms.SInitialRegistrationDate = Ui.MMSDataInputs.InitialRegistrationDateInput.value;
        mms.SFirstUseDate = Ui.MMSDataInputs.FirstUseDateInput.value;
        mms.STotalShotsTakenLastUpdatedDate = Ui.MMSDataInputs.TotalShotsSaveDateInput.value;
        // Text that does not parse as int gives 0, so an empty or mistyped customer id is saved as
        // 0.
        mms.CustomerId = ConvertToInt(Ui.MMSDataInputs.CustomerIdInput.value);
        // The cast keeps only the low 8 bits in an unchecked context, so 300 becomes 44 and -1
        // becomes 255.
        mms.MembershipType = (byte)ConvertToInt(Ui.MMSDataInputs.MembershipTypeInput.value);
        mms.MembershipName = Ui.MMSDataInputs.MembershipNameInput.value;
        mms.UnitType = Ui.MMSDataInputs.UnitTypeInput.value;
        mms.QuickAccessCode = Ui.MMSDataInputs.QuickAccessCodeInput.value;
        mms.MemberFirstName = Ui.MMSDataInputs.MemberFirstNameInput.value;
        mms.MemberLastName = Ui.MMSDataInputs.MemberLastNameInput.value;
        mms.MemberPhone = Ui.MMSDataInputs.MemberPhoneInput.value;
        mms.EsnVerificationCode = Ui.MMSDataInputs.EsnVerificationCodeInput.value;
        mms.DeviceStatusFlag = (byte)ConvertToInt(Ui.MMSDataInputs.DeviceStatusInput.value);
        // The short casts keep the low 16 bits in an unchecked context, so an input of 70000 is
        // stored as 4464.
        mms.GraceDays = (short)ConvertToInt(Ui.MMSDataInputs.GraceDaysInput.value);
        mms.NewSystemGraceDays = (short)ConvertToInt(Ui.MMSDataInputs.NewSystemGraceDaysInput.value);
        mms.TotalShotsTaken = (short)ConvertToInt(Ui.MMSDataInputs.TotalShotsTakenInput.value);

        // Must stay after all flag assignments above so the packed array reflects every toggle
        // just read.
        mms.FeatureFlags = mms.mFeatureFlags.GetBitArray();
    }

    /// <summary>
    /// Saves in a fixed order: controls into the working copy, the copy into a string, the string
    /// into PlayerPrefs, and then the same string written to the device.
    /// </summary>
    void SaveChanges()
    {
        SaveMMSFromPanelTo(MMSDataStruct);
        string mmsStr = MMSDataStruct.ToString();

        // The string is unpacked into a fresh object only so that the log shows how the saved text
        // reads back.
        MMSData data2 = new MMSData();
        data2.UnpackFromString(mmsStr);

        AppLog.Log("Debug Panel MMS: \n" + data2.ToString(), true, true);
        // Stored under the key MMSData, and the override toggle under OverrideMMS as 1 for on and
        // 0 for off.
        PlayerPrefs.SetString("MMSData", mmsStr);
        PlayerPrefs.SetInt("OverrideMMS", Ui.MMSDataToggles.OverrideMmsDataToggle.value ? 1 : 0);

        // The service text box is taken as typed, so an edited value here overrides the popup
        // choice.
        SecurityWrapper.Instance.SelectedMMSService = Ui.MMSServiceInput.value;

        SecurityWrapper.Instance.WriteMMSToDevice(mmsStr);
    }

    /// <summary>
    /// Turns input text into an int and falls back to 0 for empty, null, non-numeric or
    /// out-of-range text, so "42" gives 42 and "42a" or "3000000000" give 0.
    /// </summary>
    int ConvertToInt(string value)
    {
        int result;
        bool isValid = int.TryParse(value, out result);
        return isValid ? result : 0;
    }

    /// <summary>
    /// Hides every pooled button and then shows and labels one per found device, in the order
    /// GetDevices returns them, so buttons for devices that disappeared stay hidden.
    /// </summary>
    void UpdateConnectionPanel()
    {
        for(int i = 0; i < _connectButtons.Count; i++)
        {
            NGUITools.SetActive(_connectButtons[i].gameObject, false);
        }

        List<RIPECommBoxDataParamsType> devices = Security.SecurityWrapperService.Wrapper.GetDevices();

        for(int i = 0; i < devices.Count; i++)
        {
            // Device i uses pooled button i, so device order and button order line up.
            NGUITools.SetActive(_connectButtons[i].gameObject, true);

            UILabel label = _connectButtons[i].GetComponent<UILabel>();
            label.text = devices[i].boxName;
            // The box name goes into the listener parameter, where OnConnectToDeviceClick reads it
            // back.
            _connectButtons[i].parameter = devices[i].boxName;
            _connectButtons[i].onClick = OnConnectToDeviceClick;
        }
    }

    /// <summary>
    /// Connects to the box named on the clicked button and closes the connect panel.
    /// </summary>
    void OnConnectToDeviceClick(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        // Cast to string because UpdateConnectionPanel stores the box name as the parameter of
        // each device button.
        string boxName = (string) (listener.parameter);
        Security.SecurityWrapperService.Wrapper.ConnectToDevice(boxName);
        NGUITools.SetActive(Ui.ConnectionPanel, false);
    }

    #endregion

    #region UI Click Handlers

    /// <summary>
    /// UIToggle.current is the toggle that raised the event, so its new value becomes the
    /// auto-connect option.
    /// </summary>
    void OnAutoConnectionClicked()
    {
        Security.SecurityWrapperService.Instance.Options.AutoConnection = UIToggle.current.value;
    }

    void OnShowButtonClicked(GameObject go)
    {
        Show();
    }

    void OnHideButtonClicked(GameObject go)
    {
        Hide();
    }

    void OnSaveChangesClick(GameObject go)
    {
        SaveChanges();
    }

    /// <summary>
    /// Stores the controls as the default block in PlayerPrefs under DefaultMMSData; nothing is
    /// written to the device and the working copy is not changed.
    /// </summary>
    void OnSaveAsDefaultClick(GameObject go)
    {
        SaveMMSFromPanelTo(DefaultMMSDataStruct);
        string mmsStr = DefaultMMSDataStruct.ToString();
        PlayerPrefs.SetString("DefaultMMSData", mmsStr);
    }

    /// <summary>
    /// Only fills the controls from the default copy; nothing is stored until Save Changes is
    /// clicked.
    /// </summary>
    void OnLoadDefaultClick(GameObject go)
    {
        // This also sets the override toggle from OverrideMMSData, not from the current toggle
        // state.
        SetMMSDataValues(DefaultMMSDataStruct);
    }

    void OnSendCurrentLogsClick(GameObject go)
    {
        AppLog.Log("Send current log to email", true, true);
        // The flag picks the log: true sends the current one and false the previous one.
        AppLog.SendToEmail(true);
    }

    void OnSendPreviousLogsClick(GameObject go)
    {
        AppLog.Log("Send previous log to email", true, true);
        AppLog.SendToEmail(false);
    }

    /// <summary>
    /// Maps the chosen popup key to its service value and shows that value in the service text box.
    /// </summary>
    void OnMMSServerChanged()
    {
        // Swallows only the first event after Show and clears the guard, so every later change is
        // applied.
        if(_ignorePopupListEvent)
        {
            _ignorePopupListEvent = false;
            return;
        }

        string eventValue = UIPopupList.current.value;

        // A key missing from the server table leaves the selected service and the text box
        // unchanged.
        if(SecurityWrapper.Instance.MMSServerList.ContainsKey(eventValue))
        {
            SecurityWrapper.Instance.SelectedMMSService = SecurityWrapper.Instance.MMSServerList[eventValue];
            Ui.MMSServiceInput.value = SecurityWrapper.Instance.SelectedMMSService;
        }
    }

    void OnArmBoxButtonClick(GameObject go)
    {
        // The result is only logged; the panel state does not change either way.
        RIPEErrType result = Security.SecurityWrapperService.Wrapper.ArmDevice();
        AppLog.Log("Arm from Debug Panel result = " + result, true, true);
    }

    void OnDisarmBoxButtonClick(GameObject go)
    {
        RIPEErrType result = Security.SecurityWrapperService.Wrapper.DisarmDevice();
        AppLog.Log("Disarm from Debug Panel result = " + result, true, true);
    }

    /// <summary>
    /// Fills the debug helper state with a connected box and random launch and spin values, each
    /// drawn from the shown range with both ends included, then raises MakeShot.
    /// </summary>
    void OnMakeShotButtonClick(GameObject go)
    {
        // The state is assigned before MakeShot is set, so anything that sees the flag finds the
        // new values already in place.
        Security.SecurityWrapperService.Instance.DebugData.RipeHelperState = new RIPEHelperState()
        {
            isBoxConnected = 1,
            speedParams_horizontalAngle = Random.Range(-25f, 25f),
            speedParams_launchAngle = Random.Range(1f, 25f),
            speedParams_totalSpeed = Random.Range(10f, 25f),
            spinParams_backSpin = Random.Range(-3000f, 3000f),
            spinParams_sideSpin = Random.Range(-1000f, 1000f),
            spinParams_spinAxis = 0.3f,
            spinParams_totalSpin = Random.Range(-4000f, 4000f)
        };

        // Only sets a flag on the shared debug data; the shot values above are what a reader of
        // that flag will find.
        Security.SecurityWrapperService.Instance.DebugData.MakeShot = true;
    }

    /// <summary>
    /// Toggles the connect panel; while it is open, Update refreshes its device list once per
    /// interval.
    /// </summary>
    void OnConnectToButtonClick(GameObject go)
    {
        NGUITools.SetActive(Ui.ConnectionPanel, !Ui.ConnectionPanel.activeSelf);
    }
    #endregion



}
