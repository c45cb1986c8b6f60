/*
 * Slides out the current menu, then slides in the assigned one, adding SlideInAndOut if it is
 * missing; with no menu set, a click only slides out.
 */
using UnityEngine;

public class UIButtonSlideMenuSwap : MonoBehaviour
{
    public GameObject menuToSlideIn;

    void OnClick()
    {
            MenuManager.SlideOut();

            if (menuToSlideIn != null)
            {
                SlideInAndOut slideIn = NGUITools.AddMissingComponent<SlideInAndOut>(menuToSlideIn);
                MenuManager.SlideIn(slideIn);
            }
    }
    
}
