using UnityEngine;

/// <summary>
/// Shows the launch button only while no slide menu is stacked (MenuManager decides).
/// </summary>
public class LaunchButtonHack : MonoBehaviour
{
    public GameObject launchButton;

    static LaunchButtonHack instance;

    public static LaunchButtonHack Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public static void SetActive(bool isActive)
    {
        if (instance != null && instance.launchButton != null)
        {
            instance.launchButton.SetActive(isActive);
        }
    }
}
