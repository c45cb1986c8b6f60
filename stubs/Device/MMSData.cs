// Stand-in for the device SDK's membership (MMS) record. Its packed text form (Pack/UnpackFromString) is the one
// form shared by MMSDataStructForInspector.ToString/FromString, WriteMMSToDevice, the debug panel's PlayerPrefs keys
// and the defaultmmsdata resource: 22 fields joined by '|' in the order of Names, invariant culture, feature bits as
// 28 hex digits, bools 1/0, dates yyyy-MM-dd (empty = no date), '%' and '|' in texts written as %25 and %7C.
using System;
using System.Globalization;

namespace DalviRel.Security
{
    public class MMSData
    {
        public byte[] FeatureFlags = new byte[MMSFeatureFlagsForInspector.ByteCount];
        public byte DataFormatVersion = 1, DeviceStatusFlag, MembershipType;
        public int CustomerID;
        public short GraceDays, NewSystemGraceDays, TotalShotsTaken;
        public bool Registered, NewUnit;
        public DateTime InitialRegistrationDate, FirstUseDate, MembershipPackDate, MembershipExpireDate, TotalShotsTakenLastUpdatedDate;
        public string MembershipName = "", UnitType = "", QuickAccessCode = "", MemberFirstName = "", MemberLastName = "",
            MemberPhone = "", ESNVerificationCode = "";

        static readonly string[] Names =
        {
            "DataFormatVersion", "FeatureFlags", "CustomerID", "DeviceStatusFlag", "MembershipType", "GraceDays",
            "NewSystemGraceDays", "TotalShotsTaken", "Registered", "NewUnit", "InitialRegistrationDate", "FirstUseDate",
            "MembershipPackDate", "MembershipExpireDate", "TotalShotsTakenLastUpdatedDate", "MembershipName", "UnitType",
            "QuickAccessCode", "MemberFirstName", "MemberLastName", "MemberPhone", "ESNVerificationCode"
        };
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        const string DateFormat = "yyyy-MM-dd";

        /// <summary>Copies the inspector's (or debug panel's) record into this one.</summary>
        public MMSDataStructForInspector SetData
        {
            set
            {
                if (value == null) return;
                FeatureFlags = value.FeatureFlags == null ? null : (byte[])value.FeatureFlags.Clone();
                DataFormatVersion = value.DataFormatVersion;
                DeviceStatusFlag = value.DeviceStatusFlag; MembershipType = value.MembershipType; CustomerID = value.CustomerId;
                GraceDays = value.GraceDays; NewSystemGraceDays = value.NewSystemGraceDays; TotalShotsTaken = value.TotalShotsTaken;
                Registered = value.Registered; NewUnit = value.NewUnit;
                InitialRegistrationDate = value.InitialRegistrationDate; FirstUseDate = value.FirstUseDate;
                MembershipPackDate = value.MembershipPackDate; MembershipExpireDate = value.MembershipExpireDate;
                TotalShotsTakenLastUpdatedDate = value.TotalShotsTakenLastUpdatedDate;
                MembershipName = value.MembershipName; UnitType = value.UnitType; QuickAccessCode = value.QuickAccessCode;
                MemberFirstName = value.MemberFirstName; MemberLastName = value.MemberLastName;
                MemberPhone = value.MemberPhone; ESNVerificationCode = value.EsnVerificationCode;
            }
        }

        string[] Fields()
        {
            byte[] flags = new byte[MMSFeatureFlagsForInspector.ByteCount];
            if (FeatureFlags != null) Array.Copy(FeatureFlags, flags, Math.Min(flags.Length, FeatureFlags.Length));
            return new[]
            {
                DataFormatVersion.ToString(Inv), Convert.ToHexString(flags), CustomerID.ToString(Inv),
                DeviceStatusFlag.ToString(Inv), MembershipType.ToString(Inv), GraceDays.ToString(Inv),
                NewSystemGraceDays.ToString(Inv), TotalShotsTaken.ToString(Inv), Registered ? "1" : "0", NewUnit ? "1" : "0",
                FormatDate(InitialRegistrationDate), FormatDate(FirstUseDate), FormatDate(MembershipPackDate),
                FormatDate(MembershipExpireDate), FormatDate(TotalShotsTakenLastUpdatedDate),
                MembershipName, UnitType, QuickAccessCode, MemberFirstName, MemberLastName, MemberPhone, ESNVerificationCode
            };
        }

        public string Pack()
        {
            string[] f = Fields();
            for (int i = 0; i < f.Length; i++) f[i] = (f[i] ?? "").Replace("%", "%25").Replace("|", "%7C");
            return string.Join("|", f);
        }

        /// <summary>Throws FormatException (or OverflowException) for text that is not a packed record.</summary>
        public void UnpackFromString(string packed)
        {
            string[] f = (packed ?? "").Trim().Split('|');
            if (f.Length != Names.Length) throw new FormatException("MMS record needs " + Names.Length + " fields, got " + f.Length);
            for (int i = 0; i < f.Length; i++) f[i] = Uri.UnescapeDataString(f[i]);
            DataFormatVersion = byte.Parse(f[0], Inv);
            FeatureFlags = new byte[MMSFeatureFlagsForInspector.ByteCount];
            byte[] flags = Convert.FromHexString(f[1]);
            Array.Copy(flags, FeatureFlags, Math.Min(flags.Length, FeatureFlags.Length));
            CustomerID = int.Parse(f[2], Inv);
            DeviceStatusFlag = byte.Parse(f[3], Inv);
            MembershipType = byte.Parse(f[4], Inv);
            GraceDays = short.Parse(f[5], Inv);
            NewSystemGraceDays = short.Parse(f[6], Inv);
            TotalShotsTaken = short.Parse(f[7], Inv);
            Registered = f[8] == "1";
            NewUnit = f[9] == "1";
            InitialRegistrationDate = ParseDate(f[10], true);
            FirstUseDate = ParseDate(f[11], true);
            MembershipPackDate = ParseDate(f[12], true);
            MembershipExpireDate = ParseDate(f[13], true);
            TotalShotsTakenLastUpdatedDate = ParseDate(f[14], true);
            MembershipName = f[15]; UnitType = f[16]; QuickAccessCode = f[17];
            MemberFirstName = f[18]; MemberLastName = f[19]; MemberPhone = f[20]; ESNVerificationCode = f[21];
        }

        /// <summary>A readable dump for the log, one field a line.</summary>
        public override string ToString()
        {
            string[] f = Fields();
            for (int i = 0; i < f.Length; i++) f[i] = Names[i] + ": " + f[i];
            return string.Join("\n", f);
        }

        public static string FormatDate(DateTime date)
        {
            return date == default(DateTime) ? "" : date.ToString(DateFormat, Inv);
        }

        /// <summary>"" is no date; strict: only yyyy-MM-dd (else FormatException); lenient: any invariant date, else no date.</summary>
        public static DateTime ParseDate(string text, bool strict)
        {
            if (string.IsNullOrEmpty(text)) return default(DateTime);
            if (strict) return DateTime.ParseExact(text, DateFormat, Inv);
            DateTime d;
            return DateTime.TryParseExact(text.Trim(), DateFormat, Inv, DateTimeStyles.None, out d)
                || DateTime.TryParse(text, Inv, DateTimeStyles.None, out d) ? d.Date : default(DateTime);
        }
    }
}
