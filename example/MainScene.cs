/*
 * Builds the Main scene in code and registers scene loaders with EngineHost. Build spawns the
 * persistent services and the UI Root hierarchy. It then rewires serialized fields with Set and
 * Replace so components point at each other instead of at placeholder children from their spawn;
 * DropWindowPlaceholders clears UIData's windows the same way. Order matters: a field can be
 * replaced only once the holder and its new value both exist, and the connection screens are
 * deactivated only after being wired.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The Main scene, built in code as the scene file would hold it, and the loaders of the other
/// scenes (an empty scene with a UI Root).
/// </summary>
public static class MainScene
{
    public static void RegisterLoaders()
    {
        // "Main" rebuilds through Build; every other level name gets a scene holding only a UI
        // Root.
        EngineHost.RegisterScene("Main", Build);
        EngineHost.DefaultSceneLoader = name => EngineHost.Spawn("UI Root", typeof(UIRoot));
    }

    public static void Build()
    {
        EngineHost.Spawn("UI Root", typeof(UIRoot));
        Component inspector = EngineHost.Spawn("DeviceEmulatorInspector", typeof(DeviceEmulatorInspector)).GetComponent<DeviceEmulatorInspector>();
        EngineHost.Spawn("SecurityWrapperService", typeof(Security.SecurityWrapperService));
        Component uiData = EngineHost.Spawn("UIData", typeof(UIData)).GetComponent<UIData>();
        Set(uiData, "enableDebugPanel", true);
        DropWindowPlaceholders(uiData);
        GameObject debug = EngineHost.Spawn("UserAuthenticationDebugManager", CommandConsole.FindType("UserAuthenticationDebugManager"));
        // The debug manager's type is looked up by name, and its field is set by reflection like
        // the others.
        Set(debug.GetComponent(CommandConsole.FindType("UserAuthenticationDebugManager")), "DoNotUseWebAuthentication", false);
        EngineHost.Spawn("InternetReachabilityVerifier", typeof(InternetReachabilityVerifier));
        EngineHost.Spawn("ConnectedStatus", typeof(ConnectedStatus));

        GameObject connection = EngineHost.Spawn("UI Root/ConnectionScreens", typeof(ConnectionScreensNew));
        GameObject login = EngineHost.Spawn("UI Root/Login", typeof(LoginManager), typeof(ResetLogin));
        ResetLogin reset = login.GetComponent<ResetLogin>();
        LoginManager loginManager = login.GetComponent<LoginManager>();
        // The reset points at LoginManager's own input fields, and the reset's placeholder
        // children are destroyed.
        Replace(reset, "Username", loginManager.userNameField);
        Replace(reset, "Password", loginManager.passwordField);
        GameObject mainUi = EngineHost.Spawn("UI Root/Main_UI", typeof(MainMenu), typeof(LoadLvls));
        MainMenu menu = mainUi.GetComponent<MainMenu>();
        Replace(menu, "connectionScreens", connection.GetComponent<ConnectionScreensNew>());
        // Each menu button tints its "Image" child when greyed out.
        foreach (ButtonSwitchColor button in new[] { menu.buttonPractice, menu.buttonChallenges, menu.buttonChallengeLongDrive,
            menu.buttonChallengeTargetPractice, menu.buttonChallengeClosestToPin, menu.buttonProfile })
            EngineHost.Spawn("UI Root/Main_UI/" + button.name + "/Image", typeof(UISprite));

        GameObject registration = EngineHost.Spawn("UI Root/Registration", typeof(UIRegistration));
        UIRegistration screens = registration.GetComponent<UIRegistration>();
        Replace(screens, "connectionScreensObject", connection.GetComponent<ConnectionScreensNew>());
        // Every registration screen, error label, loader and check mark starts hidden.
        foreach (GameObject screen in new[] { screens.ForgotPassword_1, screens.ForgotPassword_2, screens.Registration_1,
            screens.Registration_2, screens.Registration_3, screens.Registration_4, screens.Registration_5,
            screens.ResetPassword_1, screens.ResetPassword_2, screens.NoConnectionScreen, screens.FNameError,
            screens.LNameError, screens.EmailError, screens.Address1Error, screens.CityError, screens.CountryError,
            screens.StateError, screens.ZipError, screens.UsernameEmailError, screens.PasswordRetypeError1,
            screens.PasswordRetypeError2, screens.TOSError, screens.ResetPasswordError, screens.Loader, screens.CheckMark })
            screen.SetActive(false);
        // Eight bare objects, Hand0 to Hand7, fill the handedness toggle slots.
        screens.handnessToggleObjects = new GameObject[8];
        for (int i = 0; i < 8; i++)
            screens.handnessToggleObjects[i] = EngineHost.Spawn("UI Root/Registration/Hand" + i);

        // Deactivated only after its component was wired into MainMenu and UIRegistration.
        connection.SetActive(false);
        // Spawned last so LoginScreen and MainUI can point at the existing Login and Main_UI
        // objects.
        GameObject root = EngineHost.Spawn("MainUnity_RootScript", typeof(MainUnity_RootScript));
        Replace(root.GetComponent<MainUnity_RootScript>(), "LoginScreen", login);
        Replace(root.GetComponent<MainUnity_RootScript>(), "MainUI", mainUi);
    }

    /// <summary>
    /// Sets a serialized field, public or not, as the scene file would.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            // DeclaredOnly at each base level reaches private fields declared by a base class;
            // static fields are not looked at.
            FieldInfo info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    /// <summary>
    /// UIData builds its windows from the prefabs, so the spawn's placeholder windows go.
    /// </summary>
    static void DropWindowPlaceholders(Component uiData)
    {
        // Each non-public instance field whose type has a public Ui field has that Ui cleared on
        // the value it holds.
        foreach (FieldInfo data in typeof(UIData).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
        {
            FieldInfo ui = data.FieldType.GetField("Ui");
            if (ui != null)
                ui.SetValue(data.GetValue(uiData), null);
        }
        Set(uiData, "UiRoot", null);
        // DestroyImmediate removes the child at once, so index 0 is always the next child and the
        // loop ends when none remain.
        while (uiData.transform.childCount > 0)
            UnityEngine.Object.DestroyImmediate(uiData.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// Points a field at another scene object, dropping the placeholder child the spawn wired in.
    /// </summary>
    static void Replace(Component target, string field, UnityEngine.Object value)
    {
        FieldInfo info = target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        UnityEngine.Object placeholder = info.GetValue(target) as UnityEngine.Object;
        info.SetValue(target, value);
        GameObject child = placeholder is Component c ? c.gameObject : placeholder as GameObject;
        // Only a placeholder sitting directly under the target's object is destroyed; objects
        // elsewhere stay even when they were referenced.
        if (child != null && child.transform.parent == target.transform)
            UnityEngine.Object.DestroyImmediate(child);
    }
}
