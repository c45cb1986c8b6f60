// Stand-in for the device SDK's feature list: each value is the index of the MMS feature bit it guards
// (MMSFeatureFlagsForInspector's field order); the upper-case names are aliases of the same values.
namespace DalviRel.Security
{
    public enum FeatureFlags
    {
        BETA_SOONTOBE_FREE_FEATURE = -1, // guards no bit, so no record grants it yet
        Free_Play = 0, PRACTICE = Free_Play,
        Challenges = 1, CHALLENGES = Challenges,
        Player_Profile_Access = 4,
        Challenge_Closest_To_Pin = 7, CHALLENGE_CLOSEST_TO_PIN = Challenge_Closest_To_Pin,
        Challenge_Long_Drive = 8, CHALLENGE_LONG_DRIVE = Challenge_Long_Drive,
        Challenge_Target_Practice = 9, CHALLENGE_TARGET = Challenge_Target_Practice,
        CameraDynamic = 16, CameraFirstPerson = 17, CameraDownrange = 18, CameraFollowBall = 19, Camera45Degree = 20,
        ShowTracers50 = 21, ShowTracers5 = 22, ShowTracers1 = 23,
        GroundConditionsNormal = 24, GroundConditionsSoft = 25, GroundConditionsFirm = 26,
        WindSpeedSettings = 27, HumiditySettings = 28, AltitudeSettings = 29,
        HandednessBasedOnPlayer = 30,
        SpinMetrics = 31,
        CLUB_COMPARE_OVERALL = 75
    }
}
