// Stand-in for the device SDK's wrapper over the launch-monitor box (no box, licence or MMS server on these machines):
// one virtual box whose state is the service's DebugData; its messages reach the wrapper through the callback object
// made by the service's CreateCallbackPrefab. The licence server always refuses; MMS answers come from MmsServer.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DalviRel.Security.Interfaces;

namespace DalviRel.Security.Win
{
    public class SecurityWrapper
    {
        public enum ShotErrorType { None }

        public const string CallbackObjectName = "SecurityWrapperCallback";
        public const float CheckSeconds = 0.5f; // each server answer (MMS, then licence) comes this long after its request
        const string ShotsKey = "TotalShotsTaken", ShotsDateKey = "TotalShotsLastSaveDate";
        const string DefaultSerial = "VB0000000001";
        const int PingDisconnected = 0, PingConnectionLost = 27, PingConnected = 28, PingSearching = 40; // 39 = updating firmware (never)

        static SecurityWrapper _instance;

        static SecurityWrapper()
        {
            EngineHost.WorldReset += () => _instance = null;
        }

        public static SecurityWrapper Instance { get { return _instance; } }

        public static void Init(ISecurityWrapperService service)
        {
            _instance = new SecurityWrapper(service);
        }

        readonly ISecurityWrapperService _svc;
        GameObject _callbackObject;
        Action _onConnected, _onDisconnected, _onFWUpgradeStarted, _onFWUpgradeEnded;
        Action<ShotErrorType> _onShot;
        string _boxRecord; // the packed MMS record stored on the box
        bool _armed, _alignmentMode;
        float _mmsTimer, _licenceTimer;

        SecurityWrapper(ISecurityWrapperService service)
        {
            _svc = service;
            NoESN = "NO_ESN";
            MMSServerList = new Dictionary<string, string> { { "Production", "mms-production" }, { "Staging", "mms-staging" } };
            SelectedMMSService = "mms-production";
            IsBoxInApMode = true;
        }

        public Action<int> RecievePingAction { get; set; }
        public bool IsConnected { get; private set; }
        public bool IsLicenseChecked { get { return false; } } // the licence server never accepts
        public bool IsLicenseCheckFailed { get; private set; }
        public bool isMMSDataReady { get; private set; }
        public bool IsBoxInApMode { get; private set; }
        public MMSData CurrentDeviceMMSData { get; private set; }
        public Dictionary<string, string> MMSServerList { get; private set; }
        public string SelectedMMSService { get; set; }
        public int TotalShotsTaken { get; private set; }
        public DateTime TotalShotsLastSaveDate { get; private set; }
        public string NoESN { get; private set; }
        public float BatteryPercent { get { return IsConnected ? _svc.DebugData.RipeHelperBoxParams.batteryPercent : 0f; } }
        public bool BatteryIsCharging { get { return IsConnected && _svc.DebugData.RipeHelperBoxParams.isCharging; } }

        bool BoxIsOn { get { return _svc.DebugData.RipeHelperState.isBoxConnected != 0; } }
        string BoxSerial { get { return string.IsNullOrEmpty(_svc.DebugData.ESNNumber) ? DefaultSerial : _svc.DebugData.ESNNumber; } }
        string BoxName { get { return "Box " + BoxSerial; } }

        // ---- lifecycle (forwarded by the service) ----

        public void Awake()
        {
            _svc.CreateCallbackPrefab(CallbackObjectName, OnBoxMessage);
            _callbackObject = GameObject.Find(CallbackObjectName);
            if (_callbackObject == null) Log("no callback object, box messages are lost");
            _boxRecord = (_svc.DebugData.MmsData ?? new MMSData()).Pack();
            int shots;
            int.TryParse(_svc.Saver.Load(ShotsKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out shots);
            TotalShotsTaken = shots;
            TotalShotsLastSaveDate = MMSData.ParseDate(_svc.Saver.Load(ShotsDateKey), false);
        }

        public void OnEnable() { }

        public void Start()
        {
            if (_svc.Options.AutoConnection) Connect();
        }

        /// <summary>One box tick: server answers (each timer starts counting the frame after it is set), connection, shot, one ping.</summary>
        public void Update(float deltaTime)
        {
            if (_licenceTimer > 0f && (_licenceTimer -= deltaTime) <= 1e-4f)
            {
                _licenceTimer = 0f;
                Send("licence:refused");
            }
            if (_mmsTimer > 0f && (_mmsTimer -= deltaTime) <= 1e-4f)
            {
                _mmsTimer = 0f;
                Send("mms");
            }
            int ping;
            if (IsConnected && !BoxIsOn)
            {
                Send("disconnected");
                ping = PingConnectionLost;
            }
            else
            {
                if (!IsConnected && BoxIsOn && _svc.Options.AutoConnection) Connect();
                ping = IsConnected ? PingConnected : _svc.Options.AutoConnection ? PingSearching : PingDisconnected;
            }
            if (_svc.DebugData.MakeShot)
            {
                _svc.DebugData.MakeShot = false;
                if (IsConnected) Send("shot"); else NotConnected("MakeShot");
            }
            Send("ping:" + ping);
        }

        public void OnDisable() { }

        public void OnApplicationPause(bool paused) { }

        // ---- events ----

        public void addOnDeviceConnectedEventHandler(Action handler) { _onConnected += handler; }
        public void delOnDeviceConnectedEventHandler(Action handler) { _onConnected -= handler; }
        public void addOnDeviceDisconnectedEventHandler(Action handler) { _onDisconnected += handler; }
        public void delOnDeviceDisconnectedEventHandler(Action handler) { _onDisconnected -= handler; }
        public void addFWUpgradeStartedEventHandler(Action handler) { _onFWUpgradeStarted += handler; }
        public void delFWUpgradeStartedEventHandler(Action handler) { _onFWUpgradeStarted -= handler; }
        public void addFWUpgradeEndedEventHandler(Action handler) { _onFWUpgradeEnded += handler; }
        public void delFWUpgradeEndedEventHandler(Action handler) { _onFWUpgradeEnded -= handler; }
        public void addShotStateEventHandler(Action<ShotErrorType> handler) { _onShot += handler; }
        public void delShotStateEventHandler(Action<ShotErrorType> handler) { _onShot -= handler; }

        // ---- box commands ----

        public List<RIPECommBoxDataParamsType> GetDevices()
        {
            List<RIPECommBoxDataParamsType> devices = new List<RIPECommBoxDataParamsType>();
            if (BoxIsOn) devices.Add(new RIPECommBoxDataParamsType { boxName = BoxName });
            return devices;
        }

        public void ConnectToDevice(string boxName)
        {
            if (BoxIsOn && boxName == BoxName) Connect();
            else Log("ConnectToDevice: no box named " + boxName);
        }

        public RIPEErrType ArmDevice()
        {
            if (!IsConnected) return NotConnected("ArmDevice");
            _armed = true;
            return RIPEErrType.RIPEErrTypeNone;
        }

        public RIPEErrType DisarmDevice()
        {
            if (!IsConnected) return NotConnected("DisarmDevice");
            _armed = false;
            return RIPEErrType.RIPEErrTypeNone;
        }

        public string GetSerial()
        {
            if (!IsConnected)
            {
                NotConnected("GetSerial");
                return NoESN;
            }
            return BoxSerial;
        }

        public void ConnectWiFi(string ssid, string pass, int networkType, out RIPEErrType err)
        {
            err = IsConnected ? RIPEErrType.RIPEErrTypeNone : NotConnected("ConnectWiFi");
            if (!IsConnected) return;
            IsBoxInApMode = false;
            Log("box joins network " + ssid);
        }

        public void ConnectAP(out RIPEErrType err)
        {
            err = IsConnected ? RIPEErrType.RIPEErrTypeNone : NotConnected("ConnectAP");
            if (IsConnected) IsBoxInApMode = true;
        }

        public void SetAlignmentMode(bool on)
        {
            if (IsConnected) _alignmentMode = on; else NotConnected("SetAlignmentMode");
        }

        /// <summary>Stores the packed record on the box (it never changes what the MMS server answers).</summary>
        public void WriteMMSToDevice(string packedMms)
        {
            if (!IsConnected)
            {
                NotConnected("WriteMMSToDevice");
                return;
            }
            try
            {
                new MMSData().UnpackFromString(packedMms);
                _boxRecord = packedMms;
                Log("MMS record written to the box");
            }
            catch (Exception e)
            {
                Log("WriteMMSToDevice failed: " + e.Message);
            }
        }

        // ---- the virtual box ----

        void Connect()
        {
            if (BoxIsOn) Send("connected:" + BoxName); else Log("no box found");
        }

        void Send(string message)
        {
            if (_callbackObject != null) _callbackObject.SendMessage("OnBoxMessage", message);
        }

        /// <summary>The box's messages, as the callback object hands them over ("kind" or "kind:argument").</summary>
        void OnBoxMessage(string message)
        {
            int colon = message.IndexOf(':');
            string kind = colon < 0 ? message : message.Substring(0, colon);
            string arg = colon < 0 ? "" : message.Substring(colon + 1);
            switch (kind)
            {
                case "ping":
                    if (RecievePingAction != null) RecievePingAction(int.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "connected":
                    IsConnected = true;
                    _armed = false;
                    isMMSDataReady = false;
                    IsLicenseCheckFailed = false;
                    _licenceTimer = 0f;
                    _mmsTimer = CheckSeconds;
                    Log("connected to " + arg);
                    if (_onConnected != null) _onConnected();
                    if (_svc.OnMMSDataStartCheck != null) _svc.OnMMSDataStartCheck();
                    break;
                case "disconnected":
                    IsConnected = false;
                    _mmsTimer = _licenceTimer = 0f;
                    Log("disconnected");
                    if (_onDisconnected != null) _onDisconnected();
                    break;
                case "mms": // the record is the MMS server's own answer, whatever the message carries
                    CurrentDeviceMMSData = MmsServer.Answer();
                    isMMSDataReady = true;
                    if (_svc.OnMMSDataReady != null) _svc.OnMMSDataReady();
                    _licenceTimer = CheckSeconds;
                    if (_svc.OnLicenseStartCheck != null) _svc.OnLicenseStartCheck();
                    break;
                case "licence":
                    IsLicenseCheckFailed = true;
                    Log("licence check refused");
                    if (_svc.OnLicenseCheckCompleted != null) _svc.OnLicenseCheckCompleted(false);
                    MMSData box = new MMSData();
                    box.UnpackFromString(_boxRecord);
                    _svc.ShowEvaluationPeriodMessage("Evaluation Period",
                        "This device is not licensed. Evaluation days left: " + box.GraceDays.ToString(CultureInfo.InvariantCulture));
                    break;
                case "shot":
                    TotalShotsTaken++;
                    TotalShotsLastSaveDate = DateTime.Today;
                    _svc.Saver.Save(ShotsKey, TotalShotsTaken.ToString(CultureInfo.InvariantCulture));
                    _svc.Saver.Save(ShotsDateKey, MMSData.FormatDate(TotalShotsLastSaveDate));
                    if (_onShot != null) _onShot(ShotErrorType.None);
                    break;
            }
        }

        RIPEErrType NotConnected(string command)
        {
            Log(command + ": " + RIPEErrType.RIPEErrTypeNotConnected);
            return RIPEErrType.RIPEErrTypeNotConnected;
        }

        void Log(string message)
        {
            if (_svc.Logger != null && (_svc.Options == null || _svc.Options.Logging)) _svc.Logger.Log("SecurityWrapper: " + message);
        }
    }
}
