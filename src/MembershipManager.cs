using System;
using DalviRel.Security;
using DalviRel.Security.Win;

/// <summary>
/// Feature access from the membership record the MMS server gave the connected box: a feature is
/// open when its bit is set and the membership has not expired. Nothing else grants access.
/// </summary>
public static class MembershipManager
{
    public static event Action OnMMSUpdated;

    static SecurityWrapper mWrapper;
    static MMSData mRecord;

    /// <summary>
    /// Takes the record the wrapper holds now, then tells the listeners.
    /// </summary>
    public static void SetMMSData()
    {
        mWrapper = SecurityWrapper.Instance;
        mRecord = mWrapper == null ? null : mWrapper.CurrentDeviceMMSData;

        if (OnMMSUpdated != null)
        {
            OnMMSUpdated();
        }
    }

    public static bool GetAccess(FeatureFlags flag)
    {
        // A record from an earlier wrapper (a fresh start) no longer counts.
        if (mRecord == null || mWrapper != SecurityWrapper.Instance || mRecord.FeatureFlags == null)
        {
            return false;
        }
        int bit = (int)flag;
        if (bit < 0 || bit / 8 >= mRecord.FeatureFlags.Length)
        {
            return false;
        }
        // The membership runs to the end of its expiry day; a record with no date has none.
        if (mRecord.MembershipExpireDate.Date < DateTime.Today)
        {
            return false;
        }
        return (mRecord.FeatureFlags[bit / 8] & (1 << (bit % 8))) != 0;
    }
}
