// Stand-in for the device SDK's service interfaces (what the app hands the wrapper: callbacks, logger, storage).
using System;
using DalviRel.Security.Win;

namespace DalviRel.Security.Interfaces
{
    public interface ISecurityWrapperService
    {
        DebugData DebugData { get; set; }
        SecurityWrapperOptions Options { get; }
        int FrameRate { get; set; }
        ILogger Logger { get; }
        NetworkState NetworkState { get; }
        string PersistentDataPath { get; }
        IStorageSaver Saver { get; }
        Action OnMMSDataStartCheck { get; set; }
        Action OnMMSDataReady { get; set; }
        Action OnLicenseStartCheck { get; set; }
        Action<bool> OnLicenseCheckCompleted { get; set; }
        void ShowEvaluationPeriodMessage(string header, string body);
        void CreateCallbackPrefab(string objName, Action<string> callback);
    }

    public interface ILogger
    {
        void Log(string message);
    }

    /// <summary>Load gives null or "" for a key never saved.</summary>
    public interface IStorageSaver
    {
        void Save(string key, string value);
        string Load(string key);
    }
}
