// Stand-in for the device SDK's MMS feature bits as the inspector shows them: 112 flags, field order = bit index
// (bit i is byte i/8, mask 1 << (i%8)); GetBitArray/SetBitArray convert to and from the packed byte[14].
using System;
using System.Linq;
using System.Reflection;

[Serializable]
public class MMSFeatureFlagsForInspector
{
    public const int ByteCount = 14;

    public bool Module_Practice;
    public bool Module_Challenges;
    public bool Module_CoursePlay;
    public bool Module_GameImprovement;
    public bool Module_Profile;
    public bool Module_Menus;
    public bool Module_Settings;
    public bool Challenges_ClosestToPin;
    public bool Challenges_LongDrive;
    public bool Challenges_Targets;
    public bool Challenges_HitTheCartGuy;
    public bool Challenges_BreakingWindows;
    public bool Challenges_Battleship;
    public bool Menus_SessionHistory;
    public bool Menus_NumericDisplay;
    public bool Menus_Settings;
    public bool Settings_CameraAngle_Dynamic;
    public bool Settings_CameraAngle_FirstPerson;
    public bool Settings_CameraAngle_DownRange;
    public bool Settings_CameraAngle_FollowTheBall;
    public bool Settings_CameraAngle_45Degree;
    public bool Settings_Tracers_AllShots;
    public bool Settings_Tracers_Last5;
    public bool Settings_Tracers_SingleShot;
    public bool Settings_GroundConditions_Normal;
    public bool Settings_GroundConditions_Soft;
    public bool Settings_GroundConditions_Firm;
    public bool Settings_Environmental_Wind;
    public bool Settings_Environmental_Humidity;
    public bool Settings_Environmental_Altitude;
    public bool Settings_GolferOrientation;
    public bool Settings_SideSpinSideAxis;
    public bool Profile_Main;
    public bool Profile_History;
    public bool Profile_About;
    public bool Profile_Stats;
    public bool Profile_SelviZo360Link;
    public bool CoursePlay_WGT_CTTH_SingleCourse;
    public bool CoursePlay_WGT_CTTH_AllCourses;
    public bool CoursePlay_WGT_StrokePlay_AllCourses;
    public bool CoursePlay_WGT_FeatureFlag1;
    public bool CoursePlay_WGT_FeatureFlag2;
    public bool CoursePlay_TruGolf_TeaserWare;
    public bool CoursePlay_TruGolf_ConsumerSubscription;
    public bool CoursePlay_TruGolf_CommercialSubscribtion;
    public bool CoursePlay_TruGolf_Future;
    public bool CoursePlay_TruGolf_StandardPack0;
    public bool CoursePlay_TruGolf_CoursePack1;
    public bool CoursePlay_TruGolf_CoursePack2;
    public bool CoursePlay_TruGolf_CoursePack3;
    public bool CoursePlay_TruGolf_CoursePack4;
    public bool CoursePlay_TruGolf_CoursePack5;
    public bool CoursePlay_TruGolf_CoursePack6;
    public bool CoursePlay_TruGolf_CoursePack7;
    public bool CoursePlay_TruGolf_CoursePack8;
    public bool CoursePlay_TruGolf_CoursePack9_future;
    public bool CoursePlay_TruGolf_CoursePack10_future;
    public bool CoursePlay_TruGolf_CoursePack11_future;
    public bool CoursePlay_TruGolf_CoursePack12_future;
    public bool GameImprovement_FittingCenter;
    public bool GameImprovement_SkyPro;
    public bool CoursePlay_PerfectGolf_ConsumerMembership;
    public bool CoursePlay_PerfectGolf_FutureFlag1;
    public bool CoursePlay_PerfectGolf_FutureFlag2;
    public bool CoursePlay_PerfectGolf_FutureFlag3;
    public bool CoursePlay_ProTeeUnited_FullMembershipNoRestrictions;
    public bool CoursePlay_ProTeeUnited_FutureFlag1;
    public bool CoursePlay_ProTeeUnited_FutureFlag2;
    public bool CoursePlay_ProTeeUnited_FutureFlag3;
    public bool CoursePlay_ProTeeUnited_FutureFlag4;
    public bool CoursePlay_ProTeeUnited_FutureFlag5;
    public bool CoursePlay_TBD_1;
    public bool CoursePlay_TBD_2;
    public bool CoursePlay_TBD_3;
    public bool CoursePlay_TBD_4;
    public bool Module_ClubCompare;
    public bool DalviRelFlag76;
    public bool DalviRelFlag77;
    public bool DalviRelFlag78;
    public bool DalviRelFlag79;
    public bool DalviRelFlag80;
    public bool DalviRelFlag81;
    public bool DalviRelFlag82;
    public bool DalviRelFlag83;
    public bool DalviRelFlag84;
    public bool DalviRelFlag85;
    public bool DalviRelFlag86;
    public bool DalviRelFlag87;
    public bool DalviRelFlag88;
    public bool DalviRelFlag89;
    public bool DalviRelFlag90;
    public bool DalviRelFlag91;
    public bool DalviRelFlag92;
    public bool DalviRelFlag93;
    public bool DalviRelFlag94;
    public bool DalviRelFlag95;
    public bool DalviRelFlag96;
    public bool DalviRelFlag97;
    public bool DalviRelFlag98;
    public bool DalviRelFlag99;
    public bool DalviRelFlag100;
    public bool DalviRelFlag101;
    public bool DalviRelFlag102;
    public bool DalviRelFlag103;
    public bool DalviRelFlag104;
    public bool DalviRelFlag105;
    public bool DalviRelFlag106;
    public bool DalviRelFlag107;
    public bool DalviRelFlag108;
    public bool DalviRelFlag109;
    public bool DalviRelFlag110;
    public bool DalviRelFlag111;

    static readonly FieldInfo[] Bits = typeof(MMSFeatureFlagsForInspector)
        .GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();

    public byte[] GetBitArray()
    {
        byte[] bytes = new byte[ByteCount];
        for (int i = 0; i < Bits.Length; i++)
            if ((bool)Bits[i].GetValue(this)) bytes[i / 8] |= (byte)(1 << (i % 8));
        return bytes;
    }

    /// <summary>Missing bytes (null or a short array) read as cleared bits.</summary>
    public void SetBitArray(byte[] bytes)
    {
        for (int i = 0; i < Bits.Length; i++)
            Bits[i].SetValue(this, bytes != null && i / 8 < bytes.Length && (bytes[i / 8] & (1 << (i % 8))) != 0);
    }
}
