/*
 * Connects the pause menu's popup lists and toggles to the camera, tracer, grass, weather,
 * alignment and HUD systems, and keeps one stored settings string per player profile. Start binds
 * each popup's change event to its setter by method name. Initialize loads the stored string,
 * pushes its values into the menus, trims camera, tracer and ground items the membership does not
 * grant, applies every value, and only then turns saving on. Each setter first calls the save
 * routine, which reads the menus and toggles rather than the applied state. Stored handedness,
 * spin and distance values stay pending as strings until the first UI-driven call of the matching
 * method consumes them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Pause-menu settings panel. In practice mode with a player profile, every setter after Initialize
/// writes all settings to PlayerPrefs as one comma-separated string. Initialize reads that string
/// back once.
/// </summary>
public class PauseSettings : MonoBehaviour
{
    /// <summary>
    /// Stays false until the last step of Initialize, so every setter call made while loading and
    /// applying (including those inside the loader) skips the write and cannot overwrite the stored
    /// string with a half-applied state.
    /// </summary>
    bool savingSessionSettingsToPlayerPrefsIsEnabled = false;
    /// <summary>
    /// Set before the key is even checked, so the load runs at most once per component, including
    /// when no string has been stored yet.
    /// </summary>
    bool loadingSessionSettingsFromPlayerPrefsAlreadyHappened = false;

    //Camera Options
    const string CCameraAngle45Degree = "45 DEGREE";
    /// <summary>
    /// These texts must match the popup item text exactly: SetCamera switches on them, the
    /// membership trim removes items by equality, and they are stored verbatim as field 0.
    /// </summary>
    const string CCameraAngleDynamic = "DYNAMIC";
    const string CCameraAngleFirstPerson = "FIRST PERSON";
    const string CCameraAngleDownrange = "DOWNRANGE";
    const string CCameraAngleFollowBall = "FOLLOW BALL";

    //Tracer Options
    const string CTracerOneTracer = "SINGLE SHOT";
    /// <summary>
    /// Compared by equality in SetTracers and the tracer trim; any other text maps to no tracers.
    /// </summary>
    const string CTracerFiveTracers = "5 SHOTS";
    const string CTracerFiftyTracers = "50 SHOTS";

    //Conditions Options
    const string CConditionsNormal = "NORMAL";
    /// <summary>
    /// Matched only by the ground trim; SetRangeCondition passes the menu text itself to the grass
    /// manager.
    /// </summary>
    const string CConditionsSoft = "SOFT";
    const string CConditionsFirm = "FIRM";

    /// <summary>
    /// Starting values that a stored string replaces; after Initialize they hold the menus' values
    /// and serve as targets for Reset.
    /// </summary>
    string cameraDefaultValue = CCameraAngleFirstPerson;
    string tracersDefaultValue = CTracerFiftyTracers;
    /// <summary>
    /// Its initial text is overwritten in Initialize by the conditions menu value, which in turn
    /// came from groundConditionsDefaultValue; Reset and ResetValues read this field, not
    /// groundConditionsDefaultValue.
    /// </summary>
    string courseDefaultValue = "Normal";
    string groundConditionsDefaultValue = CConditionsNormal;

    //Weather Options
    const string CWindDefaultValue = "NORTH";
    const string CWindSpeedDefaultValue = "0";
    const string CHumidityDefaultValue = "50%";
    /// <summary>
    /// SetAltitude writes this constant back into the input when altitude access is denied, rather
    /// than altitudeDefaultValue.
    /// </summary>
    const string CAltitudeDefaultValue = "500";

    /// <summary>
    /// Replaced by stored field 5 when a string is loaded; otherwise the menu receives this text in
    /// Initialize.
    /// </summary>
    string windDefaultValue = "None";
    /// <summary>
    /// Also the last accepted wind speed: SetWindSpeed updates it on granted access and puts the
    /// menu back to it when access is denied.
    /// </summary>
    string windSpeedDefaultValue = "0";
    /// <summary>
    /// Plays the same last-accepted role for SetHumidity as the wind speed field does for
    /// SetWindSpeed.
    /// </summary>
    string humidityDefaultValue = "50%";
    /// <summary>
    /// Placed into the altitude input by Initialize and updated by SetAltitude whenever the input
    /// parses as a number.
    /// </summary>
    string altitudeDefaultValue = "500";

    /// <summary>
    /// Appended to the profile's email to form the key, so each profile keeps its own string.
    /// </summary>
    const string playerPrefsSessionSettingsSuffix = "|SessionSettings";
    /// <summary>
    /// No value is escaped: a menu or input value containing a comma splits into extra fields on
    /// load and shifts every later index.
    /// </summary>
    const char playerPrefsSessionSettingsSeparator = ',';

    public UIButtonDelegate resetButton;
    public CGolfCamera golfCamera;
    public GameObject pin;
    public GameObject centerline;
    public UILabel pinToggleLabel;
    public UIPopupList cameraAngleMenu;
    public UIPopupList tracerMenu;
    public UIPopupList conditionsMenu;
    public UIPopupList windSpeedMenu;
    public UIPopupList windDirectionMenu;
    public UIPopupList humidityMenu;
    public UIInput tempInput;
    public UIInput altitudeInput;
    public SliderToggle centerlineToggle;

    //Toggles
    public SliderToggle alignmentOnToggle;
    public SliderToggle pinOnToggle;
    public UIToggle leftHandToggle;
    public UIToggle spinToggle;
    public UIToggle mainDistanceDisplayToggle;

    //Alignment Toggle
    public UISprite alignmentToggleSlidder;
    public UILabel alignOnLabel;
    public UILabel alignOffLabel;
    public GameObject alignToggleBGOn;
    public GameObject alignToggleBGOff;

    //Pin Toggle
    public UISprite pinToggleSlider;
    /// <summary>
    /// Shared by the pin and alignment sliders: the left position shows the on state, the right
    /// position the off state.
    /// </summary>
    public float ToggleLeftX;
    public float ToggleRightX;
    public UILabel toggleOnLabel;
    public UILabel toggleOffLabel;
    public GameObject pinToggleBackgroundOn;
    public GameObject pinToggleBackgroundOff;
    /// <summary>
    /// Found once by the tracked object name "HudPanel" on first use in the distance or spin
    /// methods and then reused.
    /// </summary>
    NumericDisplays mainHUD = null;

    //Range
    private TracerManager.TRACER_AMOUNT _tracersToDisplay;
    public CGameManager GameManager;

    /// <summary>
    /// Pending stored values as "True"/"False" text, with empty meaning nothing is pending. The
    /// first Ex call with uiValue true consumes and clears the value.
    /// </summary>
    string HandToggleLoadedValue = string.Empty;
    string SpinToggleLoadedValue = string.Empty;
    string DistanceToggleLoadedValue = string.Empty;

    /// <summary>
    /// Bound in Start with the setter names as strings, so renaming a setter breaks its popup
    /// binding without a compile error.
    /// </summary>
    EventDelegate camerasED = new EventDelegate();
    EventDelegate tracerED = new EventDelegate();
    EventDelegate grassED = new EventDelegate();
    EventDelegate windSpeedED = new EventDelegate();
    EventDelegate windDirectionED = new EventDelegate();
    EventDelegate humidityED = new EventDelegate();
    EventDelegate pinED = new EventDelegate();

    /// <summary>
    /// Awake keeps the first instance; a later PauseSettings does not replace it.
    /// </summary>
    private static PauseSettings _instance = null;
    public static PauseSettings instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Last amount chosen by SetTracers; NONE when the menu text matched no tracer item.
    /// </summary>
    public TracerManager.TRACER_AMOUNT tracersToDisplay
    {
        get
        {
            return _tracersToDisplay;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        tracersDefaultValue = CTracerFiftyTracers;

        //Turn On Centerline by defaut
        centerlineToggle.defaultValue = true;
        // Setting defaultValue before Reset turns the toggle on now, and makes every later Reset
        // in this class return the centerline to on as well.
        centerlineToggle.Reset();
        centerline.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        // The reset button is optional; without it Reset can still be called directly.
        if (resetButton != null)
        {
            resetButton.SetCallbackDelegate(Reset);
        }

        // Each popup's change event calls the named public setter on this component.
        camerasED.Set(this, "SetCamera");
        cameraAngleMenu.onChange.Add(camerasED);
        tracerED.Set(this, "SetTracers");
        tracerMenu.onChange.Add(tracerED);
        grassED.Set(this, "SetRangeCondition");
        conditionsMenu.onChange.Add(grassED);
        windSpeedED.Set(this, "SetWindSpeed");
        windSpeedMenu.onChange.Add(windSpeedED);
        windDirectionED.Set(this, "SetWindDirection");
        windDirectionMenu.onChange.Add(windDirectionED);
        humidityED.Set(this, "SetHumidity");
        humidityMenu.onChange.Add(humidityED);
        // Pushes the profile's handedness into the toggle and applies it through the UI path. If a
        // stored handedness is still pending, that call consumes the pending value instead of
        // applying the profile's.
        if (ApplicationDataManager.instance != null)
        {
            Debug.Log("eftHandToggle.value = ApplicationDataManager.instance.GetPlayerHandednessIsLefty();");
            leftHandToggle.value = ApplicationDataManager.instance.GetPlayerHandednessIsLefty();
            SetHandness();
        }
    }

    /// <summary>
    /// Requires the popups' change bindings and the managers used by the setters. Order matters:
    /// load, set menus, copy the menus back into the reset targets, trim items by membership,
    /// apply, then enable saving. The first write happens on the next setter call after this
    /// returns.
    /// </summary>
    public void Initialize()
    {
        TryLoadSessionSettingsFromPlayerPrefs();

        cameraAngleMenu.value = cameraDefaultValue;
        tracerMenu.value = tracersDefaultValue;
        conditionsMenu.value = groundConditionsDefaultValue;
        windDirectionMenu.value = windDefaultValue;
        windSpeedMenu.value = windSpeedDefaultValue;
        humidityMenu.value = humidityDefaultValue;
        // The altitude only reaches the input here; none of the apply calls below pass it to the
        // weather manager.
        altitudeInput.value = altitudeDefaultValue;

        cameraDefaultValue = cameraAngleMenu.value;
        tracersDefaultValue = tracerMenu.value;
        // The conditions menu value becomes courseDefaultValue, the field Reset uses for that
        // menu.
        courseDefaultValue = conditionsMenu.value;
        windDefaultValue = windDirectionMenu.value;
        windSpeedDefaultValue = windSpeedMenu.value;
        humidityDefaultValue = humidityMenu.value;

        // Each step keeps the camera, tracer and conditions values set above while the membership
        // still allows them, else moves to the first allowed item, and then applies it.
        SetMembershipFlags();

        SetCamera();
        SetTracers();
        SetRangeCondition();
        SetWindSpeed();
        SetWindDirection();
        SetHumidity();
        // Applies the pin visibility for the toggle value the loader may have set.
        TogglePin();
        // Enabled last so the apply calls above do not write a string back immediately after
        // reading it.
        savingSessionSettingsToPlayerPrefsIsEnabled = true;
    }

    /// <summary>
    /// Loads only once, and only in practice mode with a current profile.
    /// </summary>
    void TryLoadSessionSettingsFromPlayerPrefs()
    {
        Debug.Log("TryLoadSessionSettingsFromPlayerPrefs");
        if (loadingSessionSettingsFromPlayerPrefsAlreadyHappened == false &&
            ApplicationDataManager.instance.currentPlayerProfile != null &&
            CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.PRACTICE)
        {
            loadingSessionSettingsFromPlayerPrefsAlreadyHappened = true;
            string plKey = ApplicationDataManager.instance.currentPlayerProfile.email + playerPrefsSessionSettingsSuffix;

            if (PlayerPrefs.HasKey(plKey) == true)
            {
                string plObject = PlayerPrefs.GetString(plKey);
                Debug.Log("Loaded Session Settings String: " + plObject);
                char[] seps = { playerPrefsSessionSettingsSeparator };
                // Field order: 0 camera, 1 tracers, 2 alignment, 3 pin, 4 conditions, 5 wind
                // direction, 6 wind speed, 7 humidity, 8 altitude, 9 temperature, 10 centerline,
                // 11 handedness, 12 spin, 13 distance. Fields 0 to 9 are indexed with no length
                // check, so the stored string must split into at least ten fields.
                string[] plObjects = plObject.Split(seps);

                // Text fields are taken as is and validated later only by the membership trim, so
                // a camera or tracer value that is not in the menu falls back to the first allowed
                // item.
                cameraDefaultValue = plObjects[0];
                tracersDefaultValue = plObjects[1];

                bool tempBool;
                // Toggle fields that do not parse as bool leave the toggle unchanged; parsing
                // ignores case, so "True" and "true" both work.
                if (bool.TryParse(plObjects[2], out tempBool))
                {
                    alignmentOnToggle.SetValue(tempBool);
                    alignmentOnToggle.MoveToggle();
                    Debug.Log("allignment" + tempBool);
                }
                if (bool.TryParse(plObjects[3], out tempBool))
                {
                    // Only the value is set here; TogglePin further down shows or hides the pin
                    // object.
                    pinOnToggle.SetValue(tempBool);
                    Debug.Log(tempBool);
                }

                groundConditionsDefaultValue = plObjects[4];

                windDefaultValue = plObjects[5];
                windSpeedDefaultValue = plObjects[6];
                humidityDefaultValue = plObjects[7];
                altitudeDefaultValue = plObjects[8];
                // Field 9 goes straight into the input, and SetTemp below applies it if it is a
                // number.
                tempInput.value = plObjects[9]; // Setting the value in the Label, Default.

                // Fields 10 to 13 are optional and checked by length, so a ten-field string still
                // loads, with those settings left as they are.
                if (plObjects.Length > 10 && bool.TryParse(plObjects[10], out tempBool))
                {
                    centerlineToggle.SetValue(tempBool);
                    Debug.Log("Centerline" + tempBool);
                }
                if (plObjects.Length > 11 && bool.TryParse(plObjects[11], out tempBool))
                {
                    // Kept as text for the UI path; the apply below uses the parsed bool directly.
                    HandToggleLoadedValue = tempBool.ToString();
                }
                if (plObjects.Length > 12 && bool.TryParse(plObjects[12], out tempBool))
                {
                    SpinToggleLoadedValue = tempBool.ToString();
                }
                if (plObjects.Length > 13 && bool.TryParse(plObjects[13], out tempBool))
                {
                    DistanceToggleLoadedValue = tempBool.ToString();
                }
                // Applies alignment, temperature, pin and centerline now; saving is still off, so
                // nothing is written.
                SetAlignment();

                SetTemp();
                TogglePin();
                SetCenterline();

                // uiValue false skips the pending branch and applies right away, while
                // HandToggleLoadedValue stays pending for the first UI-driven call.
                if (plObjects.Length > 11 && bool.TryParse(plObjects[11], out tempBool))
                {
                    SetHandnessEx(tempBool, false);
                }
                if (plObjects.Length > 12 && bool.TryParse(plObjects[12], out tempBool))
                {
                    ToggleSpinObjectsEx(tempBool, false);
                }
                if (plObjects.Length > 13 && bool.TryParse(plObjects[13], out tempBool))
                {
                    SetMainDistDisplayEx(tempBool, false);
                }
            }
        }
        else { Debug.Log("No settings"); }
    }

    /// <summary>
    /// Called from every setter. Writes only once Initialize has loaded and applied the settings,
    /// and only in practice mode with a current profile, the same condition the loader checks.
    /// </summary>
    void SaveSessionSettingsToPlayerPrefsIfEnabled()
    {
        Debug.Log("SaveSessionSettingsToPlayerPrefsIfEnabled");
        if (savingSessionSettingsToPlayerPrefsIsEnabled &&
            ApplicationDataManager.instance.currentPlayerProfile != null &&
            CGameManager.instance.currentGameType == CGameManager.GAME_RULES_TYPE.PRACTICE)
        {
            // Built in the same field order the loader reads. The last field has no trailing
            // separator, so a full string has 14 fields, e.g. "45 DEGREE,50
            // SHOTS,True,False,NORMAL,NORTH,0,50%,500,70,True,False,True,True".
            string plObject = string.Empty;

            plObject += cameraAngleMenu.value + playerPrefsSessionSettingsSeparator;
            plObject += tracerMenu.value + playerPrefsSessionSettingsSeparator;
            plObject += alignmentOnToggle.GetValue().ToString() + playerPrefsSessionSettingsSeparator;
            plObject += pinOnToggle.GetValue().ToString() + playerPrefsSessionSettingsSeparator;

            plObject += conditionsMenu.value + playerPrefsSessionSettingsSeparator;

            plObject += windDirectionMenu.value + playerPrefsSessionSettingsSeparator;
            plObject += windSpeedMenu.value + playerPrefsSessionSettingsSeparator;
            plObject += humidityMenu.value + playerPrefsSessionSettingsSeparator;
            plObject += altitudeInput.value + playerPrefsSessionSettingsSeparator;
            plObject += tempInput.value + playerPrefsSessionSettingsSeparator; // Setting the value in the Label, Default.
            plObject += centerlineToggle.GetValue().ToString() + playerPrefsSessionSettingsSeparator;

            // Toggles are written with bool.ToString, giving "True" or "False", which the loader's
            // bool.TryParse accepts.
            plObject += leftHandToggle.value.ToString() + playerPrefsSessionSettingsSeparator;
            plObject += spinToggle.value.ToString() + playerPrefsSessionSettingsSeparator;
            plObject += mainDistanceDisplayToggle.value.ToString();

            Debug.Log("Saved Session Settings String: " + plObject);
            PlayerPrefs.SetString(ApplicationDataManager.instance.currentPlayerProfile.email + playerPrefsSessionSettingsSuffix, plObject);
        }
    }


    /// <summary>
    /// Removes items from the popups' own item lists, so denied items stay removed for as long as
    /// those popups exist; each step then picks a value and applies it.
    /// </summary>
    void SetMembershipFlags()
    {
        SetMembershipFlagsCamera(cameraAngleMenu);
        SetMembershipFlagsTracers(tracerMenu);
        SetMembershipFlagsGroundConditions(conditionsMenu);
    }

    /// <summary>
    /// Only disables the object's BoxCollider; the object stays active, and nothing changes when
    /// access is granted or there is no BoxCollider.
    /// </summary>
    void CheckToRemoveBoxCollider(GameObject obj, DalviRel.Security.FeatureFlags flag)
    {
        if (!MembershipManager.GetAccess(flag))
        {
            BoxCollider tempCol = obj.GetComponent<BoxCollider>();
            if (tempCol != null)
            {
                tempCol.enabled = false;
            }
        }
    }

    void SetMembershipFlagsCamera(UIPopupList popUp)
    {
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.CameraDynamic, CCameraAngleDynamic);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.CameraFirstPerson, CCameraAngleFirstPerson);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.CameraDownrange, CCameraAngleDownrange);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.CameraFollowBall, CCameraAngleFollowBall);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.Camera45Degree, CCameraAngle45Degree);

        // Keeps the current value if it survived the trim, else takes the first remaining item.
        // Example: stored "DYNAMIC" without CameraDynamic access is removed, so the value becomes
        // items[0]. With every item removed the value is empty and SetCamera takes its default
        // branch.
        if (popUp.items.Count > 0)
        {
            popUp.value = popUp.items.Contains(popUp.value) ? popUp.value : popUp.items[0];
        }
        else
        {
            popUp.value = string.Empty;
        }
        SetCamera();
    }

    void SetMembershipFlagsTracers(UIPopupList popUp)
    {
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.ShowTracers50, CTracerFiftyTracers);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.ShowTracers5, CTracerFiveTracers);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.ShowTracers1, CTracerOneTracer);

        // With every tracer item removed the value is empty, and SetTracers then selects no
        // tracers.
        if (popUp.items.Count > 0)
        {
            popUp.value = popUp.items.Contains(popUp.value) ? popUp.value : popUp.items[0];
        }
        else
        {
            popUp.value = string.Empty;
        }
        SetTracers();
    }

    void SetMembershipFlagsGroundConditions(UIPopupList popUp)
    {
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.GroundConditionsNormal, CConditionsNormal);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.GroundConditionsSoft, CConditionsSoft);
        RemoveItemFromPopup(popUp.items, DalviRel.Security.FeatureFlags.GroundConditionsFirm, CConditionsFirm);

        // Same fallback as the camera menu; an empty value is passed unchanged to the grass
        // manager.
        if (popUp.items.Count > 0)
        {
            popUp.value = popUp.items.Contains(popUp.value) ? popUp.value : popUp.items[0];
        }
        else
        {
            popUp.value = string.Empty;
        }
        SetRangeCondition();
    }

    /// <summary>
    /// Does nothing when access is granted or the text is absent (FindIndex returns -1). Only the
    /// first matching item is removed, so a duplicate entry would survive.
    /// </summary>
    void RemoveItemFromPopup(List<string> popupItems, DalviRel.Security.FeatureFlags flag, string cmpString)
    {
        if (!MembershipManager.GetAccess(flag))
        {
            int index = popupItems.FindIndex(0, s => { return s == cmpString; });
            if (index >= 0 && popupItems.Count > index)
            { popupItems.RemoveAt(index); }
        }
    }

    /// <summary>
    /// Sets the menus' values only; unlike Reset it applies nothing and refreshes no label.
    /// </summary>
    void ResetValues()
    {
        cameraAngleMenu.value = cameraDefaultValue;
        tracerMenu.value = tracersDefaultValue;
        conditionsMenu.value = courseDefaultValue;
        windDirectionMenu.value = windDefaultValue;
        windSpeedMenu.value = windSpeedDefaultValue;
        humidityMenu.value = humidityDefaultValue;
    }


    /// <summary>
    /// Saves first, from the menu value. The override is cleared on every call, so leaving the
    /// 45-degree view, the only case that sets an override, drops it; an empty or unknown value
    /// only clears it.
    /// </summary>
    public void SetCamera()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        golfCamera.RemoveOverride();

        switch (cameraAngleMenu.value)
        {
            case CCameraAngleFirstPerson:
                golfCamera.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);
                GameManager.SetupPlayCamera(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE, true);
                break;
            case CCameraAngleDownrange:
                golfCamera.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);
                GameManager.SetupPlayCamera(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_DOWNRANGE, false);
                break;
            case CCameraAngleFollowBall:
                golfCamera.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);
                GameManager.SetupPlayCamera(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_FOLLOW_BEHIND_BALL, false);
                break;
            case CCameraAngle45Degree:
                golfCamera.UserOverride(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES);
                GameManager.SetupPlayCamera(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_45_DEGREES, false);
                break;
            case CCameraAngleDynamic:
                golfCamera.SetCameraBehavior(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_STATIC_USER_PERSPECTIVE);
                GameManager.SetupPlayCamera(CGolfCamera.CAMERA_BEHAVIOR.CAMERA_LAND_DYNAMIC, true);
                break;
            default:
                golfCamera.RemoveOverride();
                break;
        }
    }

    /// <summary>
    /// Any text other than the three tracer items, including empty, gives NONE and a log entry, and
    /// the tracer manager is still told.
    /// </summary>
    public void SetTracers()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        if (tracerMenu.value == CTracerFiftyTracers)
        {
            _tracersToDisplay = TracerManager.TRACER_AMOUNT.FIFTY;
        }
        else if (tracerMenu.value == CTracerFiveTracers)
        {
            _tracersToDisplay = TracerManager.TRACER_AMOUNT.FIVE;
        }
        else if (tracerMenu.value == CTracerOneTracer)
        {
            _tracersToDisplay = TracerManager.TRACER_AMOUNT.ONE;
        }
        else
        {
            _tracersToDisplay = TracerManager.TRACER_AMOUNT.NONE;
            Debug.Log("ERROR Tracer Select: Invalid Option");
        }
        TracerManager.instance.ChangeTracerDisplay(_tracersToDisplay);
    }

    public void SetRangeCondition()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        GrassManager.instance.ChangeMaterial(conditionsMenu.value);
    }

    /// <summary>
    /// With access, the value is applied and becomes the revert target. Without it, the menu
    /// returns to the last accepted value (the loaded or initial one) and the weather manager is
    /// not called.
    /// </summary>
    public void SetWindSpeed()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        if (MembershipManager.GetAccess(DalviRel.Security.FeatureFlags.WindSpeedSettings))
        {
            WeatherManager.instance.SetWindSpeed(windSpeedMenu.value);
            windSpeedDefaultValue = windSpeedMenu.value;
        }
        else
        {
            if (windSpeedMenu.value != windSpeedDefaultValue)
            {
                windSpeedMenu.value = windSpeedDefaultValue;
            }
        }
    }

    public void SetWindDirection()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        WeatherManager.instance.SetWindDirection(windDirectionMenu.value);
    }

    /// <summary>
    /// Same grant-or-revert rule as SetWindSpeed, using humidityDefaultValue as the revert target.
    /// </summary>
    public void SetHumidity()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        if (MembershipManager.GetAccess(DalviRel.Security.FeatureFlags.HumiditySettings))
        {
            WeatherManager.instance.SetHumidity(humidityMenu.value);
            humidityDefaultValue = humidityMenu.value;
        }
        else
        {
            if (humidityMenu.value != humidityDefaultValue)
            {
                humidityMenu.value = humidityDefaultValue;
            }
        }
    }

    /// <summary>
    /// With access, only a value that parses is applied and kept; without access, the input returns
    /// to the fixed "500" constant.
    /// </summary>
    public void SetAltitude()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        if (MembershipManager.GetAccess(DalviRel.Security.FeatureFlags.AltitudeSettings))
        {
            // Empty or non-numeric text is not applied; parsing follows the current culture's
            // decimal separator.
            float altitude;
            if (float.TryParse(altitudeInput.value, out altitude))
            {
                WeatherManager.instance.SetAltitude(altitude);
                altitudeDefaultValue = altitudeInput.value;
            }
        }
        else
        {
            if (altitudeInput.value != CAltitudeDefaultValue)
            {
                altitudeInput.value = CAltitudeDefaultValue;
            }
        }
    }

    /// <summary>
    /// No membership check here, unlike the other weather setters.
    /// </summary>
    public void SetTemp()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        // Same parsing rule as altitude, so a stored field 9 that is not a number is not applied.
        float temp;
        if (float.TryParse(tempInput.value, out temp))
        {
            WeatherManager.instance.SetTemp(temp);
        }
    }

    /// <summary>
    /// Saves even when the toggle is missing; only the simulation call is skipped.
    /// </summary>
    public void SetAlignment()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        if (alignmentOnToggle != null)
            CSimulationManager.instance.SecurityWrapper.SetAlignmentMode(alignmentOnToggle.GetValue());
    }

    public void SetMainDistDisplay()
    {
        SetMainDistDisplayEx(mainDistanceDisplayToggle.value, true);
    }

    /// <summary>
    /// When a stored value is pending and the call comes from the UI, it sets the toggle group
    /// instead of switching the HUD and clears the pending value; theValue is ignored and nothing
    /// is saved. A pending False turns on the group's other toggle rather than setting this one
    /// off. Otherwise it saves and shows total distance for true, carry for false.
    /// </summary>
    public void SetMainDistDisplayEx(bool theValue, bool uiValue)
    {
        if (!string.IsNullOrEmpty(DistanceToggleLoadedValue) && uiValue)
        {
            bool tempB;
            _ = bool.TryParse(DistanceToggleLoadedValue, out tempB);
            DistanceToggleLoadedValue = string.Empty;
            if (tempB == false)
            {
                UIToggle.GetNonActiveToggle(mainDistanceDisplayToggle.group).value = true;
            }
            else
            {
                mainDistanceDisplayToggle.value = tempB;
            }
        }
        else
        {
            SaveSessionSettingsToPlayerPrefsIfEnabled();
            if (mainHUD == null)
            {
                mainHUD = CManagerTrackedGameObjects.instance.FindGameObject("HudPanel").GetComponent<NumericDisplays>();
            }

            if (theValue)
            {
                mainHUD.SwitchToTotal();
            }
            else
            {
                mainHUD.SwitchToCarry();
            }
        }
    }

    /// <summary>
    /// The centerline object follows the toggle value, and then the toggle's own MoveToggle runs.
    /// </summary>
    public void SetCenterline()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        if (centerlineToggle != null)
        {
            centerline.SetActive(centerlineToggle.GetValue());
            centerlineToggle.MoveToggle();
        }
    }

    public void SetHandness()
    {
        SetHandnessEx(leftHandToggle.value, true);
    }

    /// <summary>
    /// Uses the same pending-value branch as SetMainDistDisplayEx. Otherwise, with
    /// HandednessBasedOnPlayer access, it records the value as the player's handedness; without
    /// access it hides the toggle's parent object and records nothing.
    /// </summary>
    public void SetHandnessEx(bool theValue, bool uiValue)
    {
        if (!string.IsNullOrEmpty(HandToggleLoadedValue) && uiValue)
        {
            bool tempB;
            _ = bool.TryParse(HandToggleLoadedValue, out tempB);
            HandToggleLoadedValue = string.Empty;
            if (tempB == false)
            {
                UIToggle.GetNonActiveToggle(leftHandToggle.group).value = true;
            }
            else
            {
                leftHandToggle.value = tempB;
            }
        }
        else
        {
            SaveSessionSettingsToPlayerPrefsIfEnabled();
            if (MembershipManager.GetAccess(DalviRel.Security.FeatureFlags.HandednessBasedOnPlayer))
            {
                if (theValue)
                {
                    if (ApplicationDataManager.instance != null)
                    {
                        ApplicationDataManager.instance.SetPlayerHandednessIsLefty(true);
                    }
                }
                else
                {
                    if (ApplicationDataManager.instance != null)
                    {
                        ApplicationDataManager.instance.SetPlayerHandednessIsLefty(false);
                    }
                }
            }
            else
            {
                leftHandToggle.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void ToggleMainDistance()
    {

    }

    /// <summary>
    /// Replaces the pin object and label text without applying visibility, unlike SetNewPin.
    /// </summary>
    public void SetToggle(GameObject toggleObject, string toggleLabel)
    {
        pin = toggleObject;
        pinToggleLabel.text = toggleLabel;
    }

    /// <summary>
    /// Does nothing, not even TogglePin, unless both a pin object and a slider sprite are set. The
    /// on state moves the slider to ToggleLeftX and shows the on label and background; the off
    /// state does the opposite.
    /// </summary>
    public void MoveToggle()
    {
        if (pin != null && pinToggleSlider != null)
        {
            if (pinOnToggle.GetValue())
            {
                pinToggleSlider.transform.localPosition = new Vector3(ToggleLeftX, pinToggleSlider.transform.localPosition.y, pinToggleSlider.transform.localPosition.z);
                if (toggleOnLabel != null && toggleOffLabel != null)
                {
                    toggleOnLabel.gameObject.SetActive(true);
                    toggleOffLabel.gameObject.SetActive(false);
                }
                if (pinToggleBackgroundOn)
                { pinToggleBackgroundOn.SetActive(true); }
                if (pinToggleBackgroundOff)
                { pinToggleBackgroundOff.SetActive(false); }
            }
            else
            {
                pinToggleSlider.transform.localPosition = new Vector3(ToggleRightX, pinToggleSlider.transform.localPosition.y, pinToggleSlider.transform.localPosition.z);
                if (toggleOnLabel != null && toggleOffLabel != null)
                {
                    toggleOffLabel.gameObject.SetActive(true);
                    toggleOnLabel.gameObject.SetActive(false);
                }
                if (pinToggleBackgroundOn)
                { pinToggleBackgroundOn.SetActive(false); }
                if (pinToggleBackgroundOff)
                { pinToggleBackgroundOff.SetActive(true); }
            }
            TogglePin();
            // TogglePin has already saved; this second save writes the same values again.
            SaveSessionSettingsToPlayerPrefsIfEnabled();
        }
    }

    /// <summary>
    /// SetAlignment runs before the toggle's MoveToggle and, when the slider sprite exists, again
    /// after it, so the simulation ends up with the toggle value as it stands after that call; the
    /// slider uses the same left/right rule as the pin.
    /// </summary>
    public void MoveAlignmentToggle()
    {
        SetAlignment();
        alignmentOnToggle.MoveToggle();
        if (alignmentToggleSlidder != null)
        {
            SetAlignment();
            if (alignmentOnToggle.GetValue())
            {
                alignmentToggleSlidder.transform.localPosition = new Vector3(ToggleLeftX, alignmentToggleSlidder.transform.localPosition.y, alignmentToggleSlidder.transform.localPosition.z);
                if (alignOnLabel != null && alignOffLabel != null)
                {
                    alignOnLabel.gameObject.SetActive(true);
                    alignOffLabel.gameObject.SetActive(false);
                }
                if (alignToggleBGOn)
                { alignToggleBGOn.SetActive(true); }
                if (alignToggleBGOff)
                { alignToggleBGOff.SetActive(false); }
            }
            else
            {
                alignmentToggleSlidder.transform.localPosition = new Vector3(ToggleRightX, alignmentToggleSlidder.transform.localPosition.y, alignmentToggleSlidder.transform.localPosition.z);
                if (alignOnLabel != null && alignOffLabel != null)
                {
                    alignOffLabel.gameObject.SetActive(true);
                    alignOnLabel.gameObject.SetActive(false);
                }
                if (alignToggleBGOn)
                { alignToggleBGOn.SetActive(false); }
                if (alignToggleBGOff)
                { alignToggleBGOff.SetActive(true); }
            }
        }
    }

    /// <summary>
    /// Saves, runs the toggle's MoveToggle, then sets pin visibility from the toggle value; with no
    /// pin object only the toggle is updated.
    /// </summary>
    public void TogglePin()
    {
        SaveSessionSettingsToPlayerPrefsIfEnabled();
        pinOnToggle.MoveToggle();
        if (pin != null)
            pin.SetActive(pinOnToggle.GetValue());
    }

    /// <summary>
    /// Applies the current pin setting to the new object without saving.
    /// </summary>
    public void SetNewPin(GameObject newPin)
    {
        pin = newPin;
        if (pin != null)
            pin.SetActive(pinOnToggle.GetValue());
    }

    /// <summary>
    /// Each popup returns to its reset target, its label is refreshed, and the value is applied.
    /// Then each toggle returns to its own default, with the centerline on because of Awake. Once
    /// saving is enabled, every step writes the stored string, so the final write holds the fully
    /// reset state.
    /// </summary>
    public void Reset()
    {
        UpdatePopups(cameraAngleMenu, cameraDefaultValue);
        SetCamera();

        UpdatePopups(tracerMenu, tracersDefaultValue);
        SetTracers();

        UpdatePopups(conditionsMenu, courseDefaultValue);
        SetRangeCondition();

        UpdatePopups(windDirectionMenu, windDefaultValue);
        SetWindDirection();

        UpdatePopups(windSpeedMenu, windSpeedDefaultValue);
        SetWindSpeed();

        UpdatePopups(humidityMenu, humidityDefaultValue);
        SetHumidity();

        //Toggles
        pinOnToggle.Reset();
        TogglePin();

        alignmentOnToggle.Reset();
        MoveAlignmentToggle();

        centerlineToggle.Reset();
        SetCenterline();
    }

    /// <summary>
    /// Needs an UpdateMenuItemName component on the popup or one of its children;
    /// GetComponentInChildren returns null otherwise and the call throws.
    /// </summary>
    private void UpdatePopups(UIPopupList listObj, string defaultValue)
    {
        listObj.value = defaultValue;
        listObj.GetComponentInChildren<UpdateMenuItemName>().ChangeTxt();
    }

    public void ToggleSpinObjects()
    {
        ToggleSpinObjectsEx(spinToggle.value, true);
    }

    /// <summary>
    /// Uses the same pending-value branch as SetMainDistDisplayEx. Otherwise, with SpinMetrics
    /// access, true shows the ball spin dials and false the spin axis dials; without access it
    /// hides the toggle's parent object.
    /// </summary>
    public void ToggleSpinObjectsEx(bool theValue, bool uiValue)
    {
        if (!string.IsNullOrEmpty(SpinToggleLoadedValue) && uiValue)
        {
            bool tempB;
            _ = bool.TryParse(SpinToggleLoadedValue, out tempB);
            SpinToggleLoadedValue = string.Empty;
            if (tempB == false)
            {
                UIToggle.GetNonActiveToggle(spinToggle.group).value = true;
            }
            else
            {
                spinToggle.value = tempB;
            }
        }
        else
        {
            SaveSessionSettingsToPlayerPrefsIfEnabled();
            if (MembershipManager.GetAccess(DalviRel.Security.FeatureFlags.SpinMetrics))
            {
                if (mainHUD == null)
                {
                    mainHUD = CManagerTrackedGameObjects.instance.FindGameObject("HudPanel").GetComponent<NumericDisplays>();
                }

                if (theValue)
                {
                    mainHUD.ToggleOnBallSpinDials();
                }
                else
                {
                    mainHUD.ToggleOnSpinAxisDials();
                }
            }
            else
            {
                spinToggle.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
    }
}
