using UnityEngine;

/// <summary>
/// Game camera: holds the behaviour it was set to and any user override on top of it.
/// </summary>
public class CGolfCamera : MonoBehaviour
{
    public enum CAMERA_BEHAVIOR
    {
        CAMERA_STATIC_USER_PERSPECTIVE,
        CAMERA_STATIC_DOWNRANGE,
        CAMERA_FOLLOW_BEHIND_BALL,
        CAMERA_45_DEGREES,
        CAMERA_LAND_DYNAMIC
    }

    public CAMERA_BEHAVIOR behavior;
    public bool isOverridden;
    public CAMERA_BEHAVIOR overrideBehavior;

    public void SetCameraBehavior(CAMERA_BEHAVIOR newBehavior)
    {
        behavior = newBehavior;
    }

    public void UserOverride(CAMERA_BEHAVIOR newBehavior)
    {
        isOverridden = true;
        overrideBehavior = newBehavior;
    }

    public void RemoveOverride()
    {
        isOverridden = false;
    }
}
