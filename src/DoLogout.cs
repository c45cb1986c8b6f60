/*
 * Looks up the tracked "Login" object and asks its LoginManager to log out.
 */
using UnityEngine;

public class DoLogout : MonoBehaviour
{
    public void DoLogoutNow()
    {
        LoginManager loginScene = CManagerTrackedGameObjects.instance.FindGameObject("Login").GetComponent<LoginManager>();
        loginScene.DoLogOut();
    }
}
