/*
 * Holds the scene references a debug panel needs, every one a public field filled in through the
 * Unity inspector: button listeners, a toggle, labels, a server popup and input, and two nested
 * groups of toggles and text inputs. The class has no methods and subscribes to nothing. Every
 * click handler, value read and label update therefore lives in whatever component holds a
 * reference to this one. Unity stores the inspector assignments under these field names in scenes
 * and prefabs.
 */
using System;
using UnityEngine;

public class DebugPanelUI : MonoBehaviour
{
	/// <summary>
	/// Top-level object of the panel; calling SetActive on it shows or hides every child widget at
	/// once, because Unity deactivates a whole hierarchy together.
	/// </summary>
	public GameObject		Root;
	/// <summary>
	/// NGUI UIEventListener components; nothing here attaches to their onClick or other delegates,
	/// so each button stays inert until some other code adds a handler.
	/// </summary>
	public UIEventListener	CloseButton;
	public UIEventListener	SaveChangesButton;
	public UIEventListener	SaveAsDefaultButton;
	public UIEventListener	LoadDefaultButton;
	
	public UIEventListener	ShowButton;
	public UIEventListener	SendCurrentLogsButton;
	public UIEventListener	SendPrevLogsButton;

	/// <summary>
	/// These follow the same pattern as the buttons above: the field name decides nothing, and only
	/// a handler attached elsewhere gives a press any effect.
	/// </summary>
	public UIEventListener	ArmBoxButton;
	public UIEventListener	DisarmBoxButton;
	public UIEventListener	MakeShotButton;
	public UIEventListener	ConnectToButton;

	/// <summary>
	/// UIToggle exposes its checked state as value; this class never seeds it, so reading it gives
	/// the prefab's state or whatever the user last set.
	/// </summary>
	public UIToggle			AutoConnectionToggle;
	/// <summary>
	/// Plain labels whose text is whatever another component last wrote; until then they show the
	/// text saved in the prefab.
	/// </summary>
	public UILabel			LocalTotalShotsCounter;
	public UILabel			DeviceTotalShotsCounter;
	public UILabel			LastSaveDate;

	/// <summary>
	/// UIPopupList.value is the selected item's string, and a choice only exists if the items list
	/// is filled in the prefab or by code.
	/// </summary>
	public UIPopupList		MMSServerPopupList;
	/// <summary>
	/// UIInput.value carries the typed text as a string, with no parsing or checking on this side.
	/// </summary>
	public UIInput			MMSServiceInput;

	/// <summary>
	/// Marked Serializable so Unity stores these fields inline with the component and shows them as
	/// a foldout; without the attribute the whole group and its assignments would be dropped.
	/// </summary>
	[Serializable]public class UIMMSDataToggles
	{
		/// <summary>
		/// Unity serializes by field name, not by order, so toggles can be reordered freely, but
		/// renaming one loses its assignment in existing scenes and prefabs unless
		/// FormerlySerializedAs keeps the old name.
		/// </summary>
		public UIToggle			OverrideMmsDataToggle;
		public UIToggle			RegisteredToggle;
		public UIToggle			NewUnitToggle;
		public UIToggle			ModulePracticeToggle;
		public UIToggle			ModuleChallengesToggle;
		public UIToggle			ModuleCoursePlayToggle;
		public UIToggle			ModuleGameImprovemenToggle;
		public UIToggle			ModuleProfileToggle;
		public UIToggle			ModuleMenusToggle;
		public UIToggle			ModuleSettingsToggle;
		public UIToggle			ChallengesClosestToPinToggle;
		public UIToggle			ChallengesLongDriveToggle;
		public UIToggle			ChallengesTargetsToggle;
		public UIToggle			ChallengesHitTheCartGuyToggle;
		public UIToggle			ChallengesBreakingWindowsToggle;
		public UIToggle			ChallengesBattleshipToggle;
		public UIToggle			MenusSessionHistoryToggle;
		public UIToggle			MenusNumericDisplayToggle;
		public UIToggle			MenusSettingsToggle;
		public UIToggle			SettingsCameraAngleDynamicToggle;
		public UIToggle			SettingsCameraAngleFirstPersonToggle;
		public UIToggle			SettingsCameraAngleDownRangeToggle;
		public UIToggle			SettingsCameraAngleFollowTheBallToggle;
		public UIToggle			SettingsCameraAngle45DegreeToggle;
		public UIToggle			SettingsTracersAllShotsToggle;
		public UIToggle			SettingsTracersLast5Toggle;
		public UIToggle			SettingsTracersSingleShotToggle;
		public UIToggle			SettingsGroundConditionsNormalToggle;
		public UIToggle			SettingsGroundConditionsSoftToggle;
		public UIToggle			SettingsGroundConditionsFirmToggle;
		public UIToggle			SettingsEnvironmentalWindToggle;
		public UIToggle			SettingsEnvironmentalHumidityToggle;
		public UIToggle			SettingsEnvironmentalAltitudeToggle;
		public UIToggle			SettingsGolferOrientationToggle;
		public UIToggle			SettingsSideSpinSideAxisToggle;
		public UIToggle			ProfileMainToggle;
		public UIToggle			ProfileHistoryToggle;
		public UIToggle			ProfileClubsToggle;
		public UIToggle			ProfileStatsToggle;
		public UIToggle			ProfileSelviZo360LinkToggle;
		public UIToggle			CoursePlayWGTCTTHSingleToggle;
		public UIToggle			CoursePlayWGTCTTHAllToggle;
		public UIToggle			CoursePlayWGTStrokePlayAllToggle;
		public UIToggle			CoursePlayWGTFeatureFlag1Toggle;
		public UIToggle			CoursePlayWGTFeatureFlag2Toggle;
		public UIToggle			CoursePlayTruGolfTeaserWareToggle;
		public UIToggle			CoursePlayTruGolfConsumerSubscriptionToggle;
		public UIToggle			CoursePlayTruGolfCommercialSubscriptionToggle;
		public UIToggle			CoursePlayTruGolfFutureToggle;
		public UIToggle			CoursePlayTruGolfStandardPack0Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack1Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack2Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack3Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack4Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack5Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack6Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack7Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack8Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack9Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack10Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack11Toggle;
		public UIToggle			CoursePlayTruGolfCoursePack12Toggle;
		public UIToggle			GameImprovementFittingCenterToggle;
		public UIToggle			GameImprovementSkyProToggle;
		public UIToggle			CoursePlayPerfectGolfConsumerMembershipToggle;
		public UIToggle			CoursePlayPerfectGolfFeatureFlag1Toggle;
		public UIToggle			CoursePlayPerfectGolfFeatureFlag2Toggle;
		public UIToggle			CoursePlayPerfectGolfFeatureFlag3Toggle;
		public UIToggle			CoursePlayProTeeUnitedFullToggle;
		public UIToggle			CoursePlayProTeeUnitedFeatureFlag1Toggle;
		public UIToggle			CoursePlayProTeeUnitedFeatureFlag2Toggle;
		public UIToggle			CoursePlayProTeeUnitedFeatureFlag3Toggle;
		public UIToggle			CoursePlayProTeeUnitedFeatureFlag4Toggle;
		public UIToggle			CoursePlayProTeeUnitedFeatureFlag5Toggle;
		public UIToggle			CoursePlayTBD1Toggle;
		public UIToggle			CoursePlayTBD2Toggle;
		public UIToggle			CoursePlayTBD3Toggle;
		public UIToggle			CoursePlayTBD4Toggle;
		public UIToggle			ModuleClubCompareToggle;
		/// <summary>
		/// The numbered flag toggles run consecutively from 76 to 111 as separate fields, so adding
		/// one means declaring a new field and assigning it in the inspector, not growing an array.
		/// </summary>
		public UIToggle			DalviRelFlag76Toggle;
		public UIToggle			DalviRelFlag77Toggle;
		public UIToggle			DalviRelFlag78Toggle;
		public UIToggle			DalviRelFlag79Toggle;
		public UIToggle			DalviRelFlag80Toggle;
		public UIToggle			DalviRelFlag81Toggle;
		public UIToggle			DalviRelFlag82Toggle;
		public UIToggle			DalviRelFlag83Toggle;
		public UIToggle			DalviRelFlag84Toggle;
		public UIToggle			DalviRelFlag85Toggle;
		public UIToggle			DalviRelFlag86Toggle;
		public UIToggle			DalviRelFlag87Toggle;
		public UIToggle			DalviRelFlag88Toggle;
		public UIToggle			DalviRelFlag89Toggle;
		public UIToggle			DalviRelFlag90Toggle;
		public UIToggle			DalviRelFlag91Toggle;
		public UIToggle			DalviRelFlag92Toggle;
		public UIToggle			DalviRelFlag93Toggle;
		public UIToggle			DalviRelFlag94Toggle;
		public UIToggle			DalviRelFlag95Toggle;
		public UIToggle			DalviRelFlag96Toggle;
		public UIToggle			DalviRelFlag97Toggle;
		public UIToggle			DalviRelFlag98Toggle;
		public UIToggle			DalviRelFlag99Toggle;
		public UIToggle			DalviRelFlag100Toggle;
		public UIToggle			DalviRelFlag101Toggle;
		public UIToggle			DalviRelFlag102Toggle;
		public UIToggle			DalviRelFlag103Toggle;
		public UIToggle			DalviRelFlag104Toggle;
		public UIToggle			DalviRelFlag105Toggle;
		public UIToggle			DalviRelFlag106Toggle;
		public UIToggle			DalviRelFlag107Toggle;
		public UIToggle			DalviRelFlag108Toggle;
		public UIToggle			DalviRelFlag109Toggle;
		public UIToggle			DalviRelFlag110Toggle;
		public UIToggle			DalviRelFlag111Toggle;
	}

	/// <summary>
	/// Grouped the same serializable way; every entry, the date and count fields included, is a
	/// plain UIInput, so any conversion to dates or numbers happens where the text is read.
	/// </summary>
	[Serializable]public class UIMMSDataInputs
	{
		public UIInput		LastLicenseCheckDateInput;
		public UIInput		ExpirationDateInput;
		public UIInput		InitialRegistrationDateInput;
		public UIInput		FirstUseDateInput;
		public UIInput		TotalShotsSaveDateInput;
		public UIInput		CustomerIdInput;
		public UIInput		MembershipTypeInput;
		public UIInput		MembershipNameInput;
		public UIInput		UnitTypeInput;
		public UIInput		QuickAccessCodeInput;
		public UIInput		MemberFirstNameInput;
		public UIInput		MemberLastNameInput;
		public UIInput		MemberPhoneInput;
		public UIInput		EsnVerificationCodeInput;
		public UIInput		DeviceStatusInput;
		public UIInput		GraceDaysInput;
		public UIInput		NewSystemGraceDaysInput;
		public UIInput		TotalShotsTakenInput;
	}

	/// <summary>
	/// Unity creates instances of serializable classes when it deserializes the component, so these
	/// are non-null on an instance loaded from a scene or prefab even though no initializer is
	/// written.
	/// </summary>
	public UIMMSDataToggles	MMSDataToggles;
	public UIMMSDataInputs	MMSDataInputs;

	/// <summary>
	/// Two more containers beside Root; which widgets each holds is set in the scene, not here.
	/// </summary>
	public GameObject		Panel;
	public GameObject		ConnectionPanel;
}
