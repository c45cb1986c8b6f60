using UnityEngine;

/// <summary>
/// The development stand-in for a box: active while the emulator inspector emulates a device, and
/// the source of serials when the real box has none.
/// </summary>
public class DebugVirtualDevice
{
    static DebugVirtualDevice _instance;

    public static DebugVirtualDevice instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DebugVirtualDevice();
            }
            return _instance;
        }
    }

    public bool isActive
    {
        get { return MonoSingleton<DeviceEmulatorInspector>.Singleton.UseDeviceEmulation; }
    }

    /// <summary>
    /// A made-up serial: "VD" and ten random digits.
    /// </summary>
    public string GetRandomESN()
    {
        string esn = "VD";
        for (int i = 0; i < 10; i++)
        {
            esn += Random.Range(0, 10).ToString();
        }
        return esn;
    }
}
