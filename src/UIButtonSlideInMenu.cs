/*
 * On click, slides in the assigned menu when the membership flag grants access or disable is set;
 * otherwise it shows the upgrade-required window for three seconds.
 */
using UnityEngine;
using DalviRel.Security;

public class UIButtonSlideInMenu : MonoBehaviour
{
    public GameObject menuToSlideIn;
	public FeatureFlags MembershipFlag;
	public bool disable = false;

    void OnClick()
    {
		if (MembershipManager.GetAccess(MembershipFlag) || disable)
		{
	        if(menuToSlideIn != null)
	        {
	            // Adds SlideInAndOut if the menu lacks it, so any menu object can be slid in.
	            SlideInAndOut slideIn = NGUITools.AddMissingComponent<SlideInAndOut>(menuToSlideIn);
	            MenuManager.SlideIn(slideIn);
	        }
		}
		else if (MembershipFlag == FeatureFlags.BETA_SOONTOBE_FREE_FEATURE)
		{
			// For this flag the window gets null instead of this button's GameObject.
			MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(null, 3f);
		}
		else
		{
       		MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show(gameObject, 3f);
		}
    }
	
}
