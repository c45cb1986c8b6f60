/*
 * Keeps inspector-set emulation settings and membership data in one scene singleton, converting
 * the stored membership dates and feature flags when it first initialises. OnEnable runs Awake
 * again, and Awake's last step always clears useDeviceEmulation, so UseDeviceEmulation reads false
 * after any enable whatever the inspector held.
 */
using UnityEngine;
using DalviRel.Security;

public class DeviceEmulatorInspector : MonoSingleton<DeviceEmulatorInspector> {

    [SerializeField]
	private bool useDeviceEmulation;

    [SerializeField]
    private bool useMMSService;

    [SerializeField]
    public string ESNNumber;

    [SerializeField]
    public RIPEHelperState RipeHelperState;

    [SerializeField]
    public RIPEHelperBoxParams RipeHelperBoxParams;

    [SerializeField]
    public MMSDataStructForInspector MmsDataStruct;


    void OnEnable() {
        Awake();
    }
    public override void Awake()
    {
        if (!IsSingletonInitialized) {
            base.Awake();
            if (mDontDestroy)
            {
                DontDestroyOnLoad(gameObject);
            }
            InitializeStaticData();
        } else if(gameObject != GetSingleton().gameObject) {
            Destroy(gameObject);
        }
        useDeviceEmulation = false;
    }

    void OnLevelWasLoaded(int level)
    {

    }

    public void Update()
    {
        UpdateNonstaticData();
    }

    /// <summary>
    /// Copies the serialized m-prefixed fields into their S-prefixed counterparts and turns the
    /// flag set into a bit array.
    /// </summary>
    public void InitializeStaticData()
    {
        MmsDataStruct.SMembershipExpireDate = MmsDataStruct.mMembershipExpireDate;
        MmsDataStruct.SMembershipPackDate   = MmsDataStruct.mMembershipPackDate;
        MmsDataStruct.FeatureFlags          = MmsDataStruct.mFeatureFlags.GetBitArray();
    }

    private void UpdateNonstaticData()
    {
    }

    public bool UseDeviceEmulation
    {
        get { return useDeviceEmulation; }
    }

	public bool UseMMSService 
    {
		get { return useMMSService; }
	}
}
