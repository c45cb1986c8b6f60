/*
 * Keeps one persistent Unity object that creates the SecurityWrapper and drives it through the
 * engine's lifecycle. Awake sets up that single instance, fills debug data from the
 * DeviceEmulatorInspector singleton, creates the logger and saver, and hooks device,
 * firmware-upgrade and shot events. OnEnable, Start, Update and OnApplicationPause then forward to
 * the wrapper, and OnDisable removes the same handlers. The connection and upgrade handlers only
 * flip two flags that callers read through public properties.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using DalviRel.Security;

using DalviRel.Security.Interfaces;
using DalviRel.Security.Win;

using MibeNia;
using es2AppLog;

namespace Security
{
	public class SecurityWrapperService : MonoBehaviour, ISecurityWrapperService
	{		
		string _defaultMMSData;
		string _persistentDataPath;

		ILogger _logger;
		IStorageSaver _saver;

		bool _isDeviceConnected;
		bool _isFWUpgrading;

		static SecurityWrapperService _instance;
		SecurityWrapper _wrapper;		

		public SecurityWrapperService() {}
		
		public static SecurityWrapperService Instance {
			get { return _instance; }
		}

		/// <summary>
		/// Reads through the instance set in Awake, so it can only be used after some instance has
		/// woken.
		/// </summary>
		public static SecurityWrapper Wrapper {
			get { return _instance._wrapper; }
		}

		public bool IsDeviceConnected { get { return _isDeviceConnected; } }
		public bool IsFWUpgrading { get { return _isFWUpgrading; } }

		void Awake()
		{
			// A second copy is destroyed before it creates anything, so its _wrapper stays null
			// and the null checks in the other lifecycle methods skip it.
			if(_instance != null)
			{				
				GameObject.Destroy(gameObject);
				return;
			}
			GameObject.DontDestroyOnLoad(gameObject);
			
			_instance = this;

			// Stops the screen from dimming or sleeping while the app runs.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// The wrapper is initialised with this service, and its Instance is read only after
			// Init.
			SecurityWrapper.Init(this);
			_wrapper = SecurityWrapper.Instance;

			// DebugData, Options and the license-completed handler are all set before
			// _wrapper.Awake() is called below.
			DebugData = new DebugData();
			Options = new SecurityWrapperOptions(true, true);

			_persistentDataPath = Application.persistentDataPath;

			_logger = new Logger();
			_saver = new Saver();

			DebugData.UseDeviceEmulator = MonoSingleton<DeviceEmulatorInspector>.Singleton.UseDeviceEmulation;
			DebugData.UseMMSService = MonoSingleton<DeviceEmulatorInspector>.Singleton.UseMMSService;
			DebugData.MmsData = new MMSData();
			DebugData.MmsData.SetData = MonoSingleton<DeviceEmulatorInspector>.Singleton.MmsDataStruct;
			DebugData.ESNNumber = MonoSingleton<DeviceEmulatorInspector>.Singleton.ESNNumber;
			DebugData.RipeHelperState = new RIPEHelperState();
			// Fixed debug values, not read from the emulator inspector like the fields above.
			DebugData.RipeHelperState.isBoxConnected = 1;
			DebugData.RipeHelperBoxParams = new RIPEHelperBoxParams();
			DebugData.RipeHelperBoxParams.batteryPercent = 25f;
			OnLicenseCheckCompleted += OnLicenseCheckCompletedAction;

			_wrapper.Awake();

			// Each handler added here is removed again with the matching del call in OnDisable.
			_wrapper.addOnDeviceConnectedEventHandler(OnDeviceConnected);
			_wrapper.addOnDeviceDisconnectedEventHandler(OnDeviceDisconnected);
			_wrapper.addFWUpgradeStartedEventHandler(OnFWUpgradeStarting);
            _wrapper.addFWUpgradeEndedEventHandler(OnFWUpgradeEnding);
            _wrapper.addShotStateEventHandler(OnBallHitStateHandler);
        }

		private void OnEnable()
		{
			if(_wrapper != null)
				_wrapper.OnEnable();
		}

		void Start()
		{
			if(_wrapper != null)
				_wrapper.Start();
		}

		void Update()
		{					
			if(_wrapper != null)
				_wrapper.Update(Time.deltaTime);			
		}

		void OnDisable()
		{
			// Handlers are only removed when this instance owns a wrapper, matching Awake, which
			// only adds them in that case.
			if (_wrapper != null)
			{
				_wrapper.OnDisable ();

				_wrapper.delOnDeviceConnectedEventHandler(OnDeviceConnected);
				_wrapper.delOnDeviceDisconnectedEventHandler(OnDeviceDisconnected);
				_wrapper.delFWUpgradeStartedEventHandler(OnFWUpgradeStarting);
				_wrapper.delFWUpgradeEndedEventHandler(OnFWUpgradeEnding);
                _wrapper.delShotStateEventHandler(OnBallHitStateHandler);

				OnLicenseCheckCompleted -= OnLicenseCheckCompletedAction;
			}
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if(_wrapper != null)
				_wrapper.OnApplicationPause(pauseStatus);
		}
//------------------------------------------------------------------------------------------------------------

		public DebugData DebugData { get; set; }
		
		public SecurityWrapperOptions Options { get; private set; }

		/// <summary>
		/// Passes straight through to Unity's target frame rate, so a set here changes it for the
		/// whole application.
		/// </summary>
		public int FrameRate
		{
			get { return Application.targetFrameRate; }
			set { Application.targetFrameRate = value; }
		}
		
		public ILogger Logger { get { return _logger; } }

		/// <summary>
		/// Computed again on every read by asking NetworkInternetVerification, not cached.
		/// </summary>
		public NetworkState NetworkState { get { 
				return getNetworkState (); 
			} }

		public Action OnMMSDataStartCheck { get; set; }
		public Action OnMMSDataReady { get; set; }
		public Action OnLicenseStartCheck { get; set; }
		public Action<bool> OnLicenseCheckCompleted { get; set; }

		public string PersistentDataPath {
			get {
				return _persistentDataPath;
			}			
		}

		public IStorageSaver Saver
		{
			get { return _saver; }
		}

		public void ShowEvaluationPeriodMessage(string header, string body)
        {
			MonoSingleton<UIData>.Singleton.EvaluationPeriodWindowData.Show(header, body, 5.0f);
        }

		public void CreateCallbackPrefab(string objName, Action<string> callback)
		{
			// create callback object for ripehelper function
			var callbackObject = Instantiate(Resources.Load("SecurityWrapper/WrapperCallbackObject")) as GameObject;
			if (callbackObject == null) {
				AppLog.Log ("Warning! Ripe callback object not created!");
				return;
			}
			callbackObject.name = objName;
			var setting = callbackObject.GetComponent<WrapperCallbackObject>();
			if (setting == null) {
				AppLog.Log ("Warning! Ripe callback object is wrong");
				return;
			}
			setting.CallbackAction = callback;

		}
		
//------------------------------------------------------------------------------------------------------------

		void OnLicenseCheckCompletedAction(bool result)
		{
			// Runs for both results, because the bool is not checked.
			MembershipManager.SetMMSData ();
		}

		void OnDeviceDisconnected()
		{
			_isDeviceConnected = false;
		}

		void OnDeviceConnected()
		{
			_isDeviceConnected = true;
		}

		void OnFWUpgradeStarting()
		{
			_isFWUpgrading = true;
		}

		void OnFWUpgradeEnding()
		{
			_isFWUpgrading = false;
		}

		private NetworkState getNetworkState(){
			switch (NetworkInternetVerification.instance.VerifyInternetAvailability ()) {
			case NetworkInternetVerification.NET_STATES.WAITING:
				return NetworkState.WAITING;
			case NetworkInternetVerification.NET_STATES.VERIFIED_ONLINE:
				return NetworkState.ONLINE;
			case NetworkInternetVerification.NET_STATES.VERIFIED_OFFLINE:
				return NetworkState.OFFLINE;
			case NetworkInternetVerification.NET_STATES.NETWORKS_UNAVAILABLE:
				return NetworkState.UNAVAILABLE;
			// Any state not listed above is also reported as UNAVAILABLE.
			default:
				return NetworkState.UNAVAILABLE;
			}
		}

		void OnBallHitStateHandler(SecurityWrapper.ShotErrorType errType)
		{
			// Only logs the shot error type and changes no state.
			AppLog.Log("Debug Panel: Ball hit state = " + errType, true);
		}
		
	}
}
