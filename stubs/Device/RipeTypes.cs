// Stand-in for the device SDK's box data and code types (the native RIPE helper's structs and enums).
using System;

namespace DalviRel.Security
{
    /// <summary>The box's shot state (a value type, as the native struct it mirrors).</summary>
    [Serializable]
    public struct RIPEHelperState
    {
        public int isBoxConnected; // 0 = the box is off or out of reach
        public float speedParams_launchAngle, speedParams_horizontalAngle, speedParams_totalSpeed;
        public float spinParams_backSpin, spinParams_sideSpin, spinParams_spinAxis, spinParams_totalSpin;
        public float flightParams_carry, flightParams_maxHeight;
    }

    [Serializable]
    public struct RIPEHelperBoxParams
    {
        public float batteryPercent;
        public bool isCharging;
    }

    public class RIPECommBoxDataParamsType
    {
        public string boxName;
    }

    public enum RIPEErrType { RIPEErrTypeNone = 0, RIPEErrTypeNotConnected = 1 }

    public enum ErrorWarningCodes { None = -1, DeviceUnavailable, WriteFailed, SDKIsBlocked, BatteryLow, LicensingCheck }

    public enum WifiNetworkTypes { WIFI_NETWORK_INFRASTRUCTURE = 0 }
}
