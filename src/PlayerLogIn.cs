/*
 * Each frame, sets this object's UISprite to the registered or unregistered profile icon by the
 * login flag.
 */
using UnityEngine;

public class PlayerLogIn : MonoBehaviour
{
    void Update()
    {
        if (ApplicationDataManager.instance.isUserLoggedIn == true)
            this.GetComponent<UISprite>().spriteName = "profile-icon-registered-new";
        else
            this.GetComponent<UISprite>().spriteName = "profile-icon-unregistered-new";

    }
}
