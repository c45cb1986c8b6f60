// Stand-in for the device SDK's editable MMS record (emulator inspector and debug panel); ToString/FromString use
// MMSData's packed form, and the S… properties are the date fields as yyyy-MM-dd text.
using System;
using DalviRel.Security;

[Serializable]
public class MMSDataStructForInspector
{
    public MMSFeatureFlagsForInspector mFeatureFlags = new MMSFeatureFlagsForInspector();
    public byte[] FeatureFlags = new byte[MMSFeatureFlagsForInspector.ByteCount];
    public string mMembershipExpireDate = "", mMembershipPackDate = ""; // the inspector's date texts
    public byte DataFormatVersion = 1, DeviceStatusFlag, MembershipType;
    public int CustomerId;
    public short GraceDays = 30, NewSystemGraceDays = 30, TotalShotsTaken;
    public bool Registered, NewUnit;
    public DateTime InitialRegistrationDate, FirstUseDate, MembershipPackDate, MembershipExpireDate, TotalShotsTakenLastUpdatedDate;
    public string MembershipName = "", UnitType = "", QuickAccessCode = "", MemberFirstName = "", MemberLastName = "",
        MemberPhone = "", EsnVerificationCode = "";

    // Text that is no date reads as no date (shown empty).
    public string SMembershipExpireDate { get { return MMSData.FormatDate(MembershipExpireDate); } set { MembershipExpireDate = MMSData.ParseDate(value, false); } }
    public string SMembershipPackDate { get { return MMSData.FormatDate(MembershipPackDate); } set { MembershipPackDate = MMSData.ParseDate(value, false); } }
    public string SInitialRegistrationDate { get { return MMSData.FormatDate(InitialRegistrationDate); } set { InitialRegistrationDate = MMSData.ParseDate(value, false); } }
    public string SFirstUseDate { get { return MMSData.FormatDate(FirstUseDate); } set { FirstUseDate = MMSData.ParseDate(value, false); } }
    public string STotalShotsTakenLastUpdatedDate { get { return MMSData.FormatDate(TotalShotsTakenLastUpdatedDate); } set { TotalShotsTakenLastUpdatedDate = MMSData.ParseDate(value, false); } }

    /// <summary>The packed form (MMSData.Pack).</summary>
    public override string ToString()
    {
        MMSData data = new MMSData();
        data.SetData = this;
        return data.Pack();
    }

    /// <summary>Reads the packed form; throws on text that is not one. mFeatureFlags is left for the caller.</summary>
    public void FromString(string packed)
    {
        MMSData d = new MMSData();
        d.UnpackFromString(packed);
        FeatureFlags = d.FeatureFlags; DataFormatVersion = d.DataFormatVersion; DeviceStatusFlag = d.DeviceStatusFlag;
        MembershipType = d.MembershipType; CustomerId = d.CustomerID; GraceDays = d.GraceDays;
        NewSystemGraceDays = d.NewSystemGraceDays; TotalShotsTaken = d.TotalShotsTaken; Registered = d.Registered;
        NewUnit = d.NewUnit; InitialRegistrationDate = d.InitialRegistrationDate; FirstUseDate = d.FirstUseDate;
        MembershipPackDate = d.MembershipPackDate; MembershipExpireDate = d.MembershipExpireDate;
        TotalShotsTakenLastUpdatedDate = d.TotalShotsTakenLastUpdatedDate; MembershipName = d.MembershipName;
        UnitType = d.UnitType; QuickAccessCode = d.QuickAccessCode; MemberFirstName = d.MemberFirstName;
        MemberLastName = d.MemberLastName; MemberPhone = d.MemberPhone; EsnVerificationCode = d.ESNVerificationCode;
    }
}
