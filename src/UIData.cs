/*
 * Keeps one UI controller alive across scenes and rebuilds up to five NGUI windows (upgrade, main
 * information, evaluation period, battery, debug) under the first UIRoot at startup and after each
 * scene load, while their data objects keep their state. Awake lets the first instance initialize
 * and destroys later copies, and OnLevelWasLoaded repeats the rebuild only on the singleton.
 * InitializeAll first destroys the previous window roots through ClearAll, then each Create method
 * loads and caches its prefab from Resources, instantiates it, tags its name with the level and
 * hands the new UI component to its data object. Update forwards every frame to each data object.
 */
using UnityEngine;
using es2AppLog;
using System.Xml;


public class UIData : MonoSingleton<UIData>
{
    /// <summary>
    /// Whatever the inspector holds here is replaced in InitializeAll by the first registered
    /// UIRoot.
    /// </summary>
    [SerializeField] GameObject UiRoot;

    [SerializeField] UpgradeRequiredWindowData mUpgradeRequiredWindowData;
    [SerializeField] MainInformationWindowData mMainInformationWindowData;
    [SerializeField] EvaluationPeriodWindowData mEvaluationPeriodWindowData;
    [SerializeField] BatteryPanelData mBatteryPanelData;
    [SerializeField] bool enableDebugPanel;
    [SerializeField] DebugPanelData mDebugPanelData;

    /// <summary>
    /// Prefab caches: each is loaded from Resources only while null, so later scene loads reuse the
    /// loaded asset.
    /// </summary>
    GameObject upgradeWindowPrefab;
    GameObject mainInformationPrefab;
    GameObject evaluationPeriodPrefab;
    GameObject batteryPanelPrefab;
    GameObject debugPanelPrefab;

    public UpgradeRequiredWindowData UpgradeRequiredWindowData { get { return mUpgradeRequiredWindowData; } }
    public MainInformationWindowData MainInformationWindowData { get { return mMainInformationWindowData; } }
    public EvaluationPeriodWindowData EvaluationPeriodWindowData { get { return mEvaluationPeriodWindowData; } }
    public BatteryPanelData BatteryPanelData { get { return mBatteryPanelData; } }
    public DebugPanelData DebugPanelData { get { return mDebugPanelData; } }

    public override void Awake()
    {
        // If an instance of this one already exists, remove this new one.
        if (MonoSingleton<UIData>.IsSingletonInitialized)
        {
            // A second UIData, for example one placed in a scene that is loaded again, removes its
            // whole GameObject, including any other components on it.
            if (gameObject != MonoSingleton<UIData>.GetSingleton().gameObject)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // This is the first instance of this object, so let it initialize itself.
            base.Awake();

            if (mDontDestroy)
            {
                // Without this the singleton would be unloaded with its scene, and no later scene
                // would get its windows rebuilt.
                DontDestroyOnLoad(gameObject);
            }
           
            // The first build always tags window names with level 0, whatever scene is actually
            // loaded.
            InitializeAll(0);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        // Guards against a duplicate that Awake has marked for destruction but that still receives
        // this callback.
        if (this == MonoSingleton<UIData>.Singleton)
        {
            InitializeAll(level);
        }
    }

    /// <summary>
    /// Ui is a Unity component, so once its scene has unloaded it compares equal to null and that
    /// window is skipped.
    /// </summary>
    public void ClearAll()
    {
        if (mUpgradeRequiredWindowData.Ui != null && mUpgradeRequiredWindowData.Ui.Root != null)
        {
            NGUITools.Destroy(mUpgradeRequiredWindowData.Ui.Root);
        }

        if (mMainInformationWindowData.Ui != null && mMainInformationWindowData.Ui.Root != null)
        {
            NGUITools.Destroy(mMainInformationWindowData.Ui.Root);
        }

        if (mEvaluationPeriodWindowData.Ui != null && mEvaluationPeriodWindowData.Ui.Root != null)
        {
          NGUITools.Destroy(mEvaluationPeriodWindowData.Ui.Root);
        }

        if (mBatteryPanelData.Ui != null && mBatteryPanelData.Ui.Root != null)
        {
          NGUITools.Destroy(mBatteryPanelData.Ui.Root);
        }

        if (mDebugPanelData.Ui != null && mDebugPanelData.Ui.Root != null)
        {
          NGUITools.Destroy(mDebugPanelData.Ui.Root);
        }
    }

    public void Update()
    {
        // The debug panel data is updated even when enableDebugPanel is off and no debug window
        // exists.
        mUpgradeRequiredWindowData.Update();
        mMainInformationWindowData.Update();
        mEvaluationPeriodWindowData.Update();
        mBatteryPanelData.Update();
        mDebugPanelData.Update();
    }

    void InitializeAll(int level)
    {
        ClearAll();
        
        // Requires at least one UIRoot in the loaded scene, or the list index throws.
        UiRoot = UIRoot.list[0].gameObject;

        CreateUpgradaWindow(level);
        CreateMainInformationWindow(level);
        CreateEvaluationPeriodWindow(level);
        CreateBatteryPanel(level);
        CreateDebugPanel(level);
    }

    void CreateUpgradaWindow(int level)
    {
        string upgradeWindowPrefabPath = "Prefabs/UpgradeRequiredWindow";

        if (upgradeWindowPrefab == null)
        {        
            upgradeWindowPrefab = Resources.Load(upgradeWindowPrefabPath, typeof(GameObject)) as GameObject;
        }

        GameObject upgradeWindow = NGUITools.AddChild(UiRoot, upgradeWindowPrefab);

        if (upgradeWindow != null)
        {
            // For example, a clone named "UpgradeRequiredWindow(Clone)" built for level 2 ends up
            // as "UpgradeRequiredWindow(Clone) Level:2".
            upgradeWindow.name = upgradeWindow.name + " Level:" + level;

            mUpgradeRequiredWindowData.Ui = upgradeWindow.GetComponent<UpgradeRequiredWindowUI>();
            // The prefab must carry an UpgradeRequiredWindowUI, or GetComponent returns null and
            // this line throws.
            mUpgradeRequiredWindowData.Ui.Root = upgradeWindow;
        }
    }

    void CreateMainInformationWindow(int level)
    {
        if (mainInformationPrefab == null)
        {
            mainInformationPrefab = Resources.Load("Prefabs/MainInformationWindow", typeof(GameObject)) as GameObject;
        }

        GameObject mainInformationWindow = NGUITools.AddChild(UiRoot, mainInformationPrefab);

        if (mainInformationWindow != null)
        {
            mainInformationWindow.name = mainInformationWindow.name + " Level:" + level;

            mMainInformationWindowData.Ui = mainInformationWindow.GetComponent<MainInformationWindowUI>();
            mMainInformationWindowData.Ui.Root = mainInformationWindow;
            // The button belongs to the new instance, so += adds exactly one handler each rebuild.
            UIEventListener.Get(mMainInformationWindowData.Ui.ActionButton.gameObject).onClick += mMainInformationWindowData.onClick;
            // The data object outlives scene loads: hidden with the new window, its Update shows again what the state calls for.
            mMainInformationWindowData.Hide();

            // The licence and MMS checks show and close their notices here. The data object
            // outlives scene loads, so -= before += keeps one handler.
            Security.SecurityWrapperService service = Security.SecurityWrapperService.Instance;
            if (service != null)
            {
                // These three callbacks are set with =, replacing any earlier handler, so repeated
                // rebuilds cannot stack them.
                service.OnMMSDataStartCheck = mMainInformationWindowData.OnMMSDataStartCheck;
                service.OnMMSDataReady = mMainInformationWindowData.OnMMSDataReady;
                service.OnLicenseStartCheck = mMainInformationWindowData.OnLicenseStartCheck;
                service.OnLicenseCheckCompleted -= mMainInformationWindowData.OnLicenseCheckCompleted;
                service.OnLicenseCheckCompleted += mMainInformationWindowData.OnLicenseCheckCompleted;
            }
        }
    }

    void CreateEvaluationPeriodWindow(int level)
    {
        if (evaluationPeriodPrefab == null)
        {
            evaluationPeriodPrefab = Resources.Load<GameObject>("Prefabs/EvaluationPeriodWindow");
        }

        GameObject trialWindow = NGUITools.AddChild(UiRoot, evaluationPeriodPrefab);

        if (trialWindow != null)
        {
            trialWindow.name = trialWindow.name + " Level:" + level;

            mEvaluationPeriodWindowData.Ui = trialWindow.GetComponent<EvaluationPeriodWindowUI>();
            mEvaluationPeriodWindowData.Ui.Root = trialWindow;
            // Assignment with = leaves the new background button with only this handler.
            mEvaluationPeriodWindowData.Ui.BackgroundButton.onClick = mEvaluationPeriodWindowData.OnBackgroundButtonClicked;
        }
    }

    void CreateBatteryPanel(int level)
    {
        if (batteryPanelPrefab == null)
        {
            batteryPanelPrefab = Resources.Load("Prefabs/BatteryPanel", typeof(GameObject)) as GameObject;
        }

        GameObject batteryObject = NGUITools.AddChild(UiRoot, batteryPanelPrefab);

        if (batteryObject != null)
        {
            batteryObject.name = batteryObject.name + " Level:" + level;

            mBatteryPanelData.Ui = batteryObject.GetComponent<BatteryPanelUI>();
            mBatteryPanelData.Ui.Root = batteryObject;
            // Gives the new child the prefab's own local position after it has been parented to
            // UiRoot.
            mBatteryPanelData.Ui.Root.gameObject.transform.localPosition = batteryPanelPrefab.transform.localPosition;            
        }
    }

    void CreateDebugPanel(int level)
    {
        // With the debug panel disabled nothing is created, yet ClearAll still tries to destroy
        // any earlier debug root.
        if (!enableDebugPanel) return;

        if (debugPanelPrefab == null)
        {
            debugPanelPrefab = Resources.Load("Prefabs/DebugPanel", typeof(GameObject)) as GameObject;
        }

        GameObject debugObject = NGUITools.AddChild(UiRoot, debugPanelPrefab);

        if (debugObject != null)
        {
            debugObject.name = debugObject.name + " Level:" + level;

            // Fresh structs on every rebuild, so the saved override values are read again from
            // PlayerPrefs each time.
            mDebugPanelData.MMSDataStruct = new MMSDataStructForInspector();
            mDebugPanelData.MMSDataStruct.mFeatureFlags = new MMSFeatureFlagsForInspector();
            mDebugPanelData.Ui = debugObject.GetComponent<DebugPanelUI>();
            mDebugPanelData.Ui.Root = debugObject;

            // Stored as an int; any positive value turns the override on.
            mDebugPanelData.OverrideMMSData = PlayerPrefs.GetInt("OverrideMMS", 0) > 0;
            string mmsDataString = PlayerPrefs.GetString("MMSData", string.Empty);
            string defaultMmsDataString = PlayerPrefs.GetString("DefaultMMSData", string.Empty);

            try
            {
                if (!string.IsNullOrEmpty(mmsDataString))
                {
                    mDebugPanelData.MMSDataStruct.FromString(mmsDataString);
                    // The inspector flag view is derived from the parsed FeatureFlags, so it must
                    // follow FromString.
                    mDebugPanelData.MMSDataStruct.mFeatureFlags.SetBitArray(mDebugPanelData.MMSDataStruct.FeatureFlags);
                }
            }
            catch (System.Exception e)
            {
                AppLog.Log("Exception: " + e.Message);
                // Removes a value that failed to parse so the next load does not fail on it again;
                // the struct may stay partly filled.
                PlayerPrefs.DeleteKey("MMSData");
            }

            try
            {
                // if there is no DefaultMMSData saved, initialize one from the local resource file
                if (!string.IsNullOrEmpty(defaultMmsDataString))
                {
                    // Unlike MMSDataStruct, the default struct is not recreated here, so it is
                    // whatever the serialized field already holds.
                    mDebugPanelData.DefaultMMSDataStruct.FromString(defaultMmsDataString);
                    mDebugPanelData.DefaultMMSDataStruct.mFeatureFlags.SetBitArray(mDebugPanelData.DefaultMMSDataStruct.FeatureFlags);
                }
                else if (string.IsNullOrEmpty(mmsDataString))
                {
                    // The bundled default is used only when neither PlayerPrefs key has a value;
                    // when just MMSData is set, the default struct is left as it was.
                    TextAsset defaultResource = Resources.Load<TextAsset>("defaultmmsdata");

                    XmlDocument tempDoc = new XmlDocument();
                    // With no resolver, DTDs and external entities named in the XML are not
                    // fetched.
                    tempDoc.XmlResolver = null;
                    tempDoc.LoadXml(defaultResource.text);
                    // Expects a MembershipInfo child under the root element; its text goes through
                    // the same FromString parser as the saved PlayerPrefs strings.
                    string membershipInfo = tempDoc.DocumentElement.SelectSingleNode("MembershipInfo").InnerText;
                    mDebugPanelData.DefaultMMSDataStruct.FromString(membershipInfo);
                    mDebugPanelData.DefaultMMSDataStruct.mFeatureFlags.SetBitArray(mDebugPanelData.DefaultMMSDataStruct.FeatureFlags);
                }
            }
            catch (System.Exception e)
            {
                AppLog.Log("Exception: " + e.Message);
                // Any failure in this block, including a missing or malformed resource, drops the
                // saved default so a later load starts over.
                PlayerPrefs.DeleteKey("DefaultMMSData");
            }

            // Called after both structs are filled, even when either parse failed and was caught.
            mDebugPanelData.SignOnEvents();
        }
    }
}
