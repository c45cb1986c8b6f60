using UnityEngine;


/// <summary>
/// Attach to any Button to open the Nav Bar
/// </summary>
public class UIButtonSlideOutMenu : MonoBehaviour {
    /// <summary>
    /// NGUI sends OnClick to this object when its collider is clicked.
    /// </summary>
    void OnClick()
    {
        MenuManager.SlideOut();
    }
}
