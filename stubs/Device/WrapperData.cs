// Stand-in for the device SDK's settings and emulator data types (what the app fills in for the wrapper).
using DalviRel.Security;

namespace DalviRel.Security.Win
{
    /// <summary>The box state the virtual box reports: battery, on/off, shot values and its MMS record.</summary>
    public class DebugData
    {
        public bool UseDeviceEmulator, UseMMSService, MakeShot;
        public string ESNNumber;
        public MMSData MmsData;
        public RIPEHelperState RipeHelperState;
        public RIPEHelperBoxParams RipeHelperBoxParams;
    }

    public class SecurityWrapperOptions
    {
        public SecurityWrapperOptions(bool autoConnection, bool logging)
        {
            AutoConnection = autoConnection;
            Logging = logging;
        }

        public bool AutoConnection { get; set; }
        public bool Logging { get; set; }
    }

    public enum NetworkState { WAITING, ONLINE, OFFLINE, UNAVAILABLE }
}
