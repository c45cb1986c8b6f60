/*
 * Keeps the login state, offline flag, session id and current PlayerProfile on one lazily created
 * object that survives scene loads. Login code sets the session id and offline mode, then calls
 * BuildPlayerProfile. That fills currentPlayerProfile from the web service or the local database
 * and raises isProfileFinishedBuilding, which callers wait on. Handedness lives on the profile and
 * under its own ES2 key, which serves while no profile exists. StartSession and logout bracket a
 * database session row whose length in seconds is written on logout.
 */
using System;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Login state, offline mode, session id, handedness and the current player's profile.
/// Lives on its own object that survives scene loads.
/// </summary>
public class ApplicationDataManager : MonoBehaviour
{
    private const string sES2SessionID = "CurrentSessionID";
    private const string sES2OfflineMode = "OfflineMode";
    private const string sES2OfflineLefty = "OfflineModeIsLefty";

    private static ApplicationDataManager _instance;

    public static ApplicationDataManager instance
    {
        get
        {
            // Unity's == also treats a destroyed component as null, so a new object is made in
            // that case too.
            if (_instance == null)
            {
                GameObject go = new GameObject("ApplicationDataManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ApplicationDataManager>();
            }
            return _instance;
        }
    }

    public bool isUserLoggedIn { get; private set; }
    public bool isOfflineMode { get; private set; }
    public bool isProfileFinishedBuilding { get; private set; }
    public PlayerProfile currentPlayerProfile { get; private set; }
    public string sessionID { get; private set; }

    // The web service keeps no clubs: the bag is always the local one.
    public bool UseAPIForTest
    {
        get { return false; }
    }

    public object UserClubs
    {
        get { return null; }
    }

    // No location or weather source exists here, so the panel shows its default.
    public string WeatherLocationText
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Zero means no session row is open; StartSession sets it and EndSession clears it.
    /// </summary>
    private long sessionRowId;
    private float sessionStartTime;

    public void SetOfflineModeTo(bool offline)
    {
        isOfflineMode = offline;
        ES2.Save(offline, sES2OfflineMode);
    }

    public void UpdateSessionIDFromAPI(string sessionGuid)
    {
        sessionID = sessionGuid;
        ES2.Save(sessionGuid, sES2SessionID);
    }

    /// <summary>
    /// Logging out ends the session and drops the profile, so LoginManager waits for a new login.
    /// </summary>
    public void SetUserLoggedInStatus(bool loggedIn)
    {
        if (!loggedIn)
        {
            // The session row is closed before the profile goes, while sessionStartTime still
            // holds; logging in only sets the flag.
            EndSession();
            currentPlayerProfile = null;
            isProfileFinishedBuilding = false;
            isOfflineMode = false;
            sessionID = null;
        }
        isUserLoggedIn = loggedIn;
    }

    /// <summary>
    /// Online: the profile of the session from the web service, stored in the local database.
    /// Offline: the local database. Then isProfileFinishedBuilding.
    /// </summary>
    public void BuildPlayerProfile(string userName)
    {
        isProfileFinishedBuilding = false;
        // Without a session id there is nothing to ask the web service, so the local row or a
        // fresh profile is used.
        if (isOfflineMode || string.IsNullOrEmpty(sessionID))
        {
            FinishProfile(DBManager.Instance().LoadUser(userName) ?? NewProfile(userName));
            return;
        }
        WebServiceClient.Get("user/profile", delegate(string answer, string error)
        {
            PlayerProfile local = DBManager.Instance().LoadUser(userName);
            // A transport error or an "ERROR:" answer falls back to the local profile the same way
            // as offline.
            if (error != null || answer.StartsWith("ERROR:"))
            {
                Debug.LogWarning("Profile not loaded: " + (error ?? answer));
                FinishProfile(local ?? NewProfile(userName));
                return;
            }
            PlayerProfile profile = ParseProfile(answer);
            // The answer carries no handedness, so it comes from the local row, else from the
            // current profile or the stored flag.
            profile.isLefty = local != null ? local.isLefty : GetPlayerHandednessIsLefty();
            DBManager.Instance().SaveUser(profile);
            FinishProfile(profile);
        }, "session", sessionID);
    }

    public void StartSession()
    {
        if (currentPlayerProfile == null)
        {
            // With no row opened, EndSession later writes nothing.
            return;
        }
        sessionStartTime = Time.time;
        sessionRowId = DBManager.Instance().AddSession(currentPlayerProfile.skyGolfUserName, 0, DateTime.Now, 0);
    }

    /// <summary>
    /// Stores the current player in the local database before a game scene records data for them.
    /// </summary>
    public void CreateSkyTrakAccount()
    {
        if (isUserLoggedIn && currentPlayerProfile != null)
        {
            DBManager.Instance().SaveUser(currentPlayerProfile);
        }
    }

    public void SetUserDataFromRegistration(string userName, bool lefty)
    {
        currentPlayerProfile = NewProfile(userName);
        currentPlayerProfile.isLefty = lefty;
    }

    /// <summary>
    /// The account just created becomes the current profile, so the device can be registered to it.
    /// </summary>
    public void SetCreatedAccount(string userName, string email, string firstName, string lastName, int customerID)
    {
        PlayerProfile profile = NewProfile(userName);
        // Registration handedness carries over only for the same user name: after
        // SetUserDataFromRegistration("player1", true), a created "player1" stays lefty.
        if (currentPlayerProfile != null && currentPlayerProfile.skyGolfUserName == userName)
        {
            profile.isLefty = currentPlayerProfile.isLefty;
        }
        profile.email = email;
        profile.firstName = firstName;
        profile.lastName = lastName;
        profile.customerID = customerID;
        currentPlayerProfile = profile;
    }

    public bool GetPlayerHandednessIsLefty()
    {
        if (currentPlayerProfile != null)
        {
            return currentPlayerProfile.isLefty;
        }
        // Exists is checked first, so a run without the key returns false instead of loading a
        // missing key.
        return ES2.Exists(sES2OfflineLefty) && ES2.Load<bool>(sES2OfflineLefty);
    }

    public void SetPlayerHandednessIsLefty(bool lefty)
    {
        // Saved even with no profile, so NewProfile applies it to the next profile made.
        ES2.Save(lefty, sES2OfflineLefty);
        if (currentPlayerProfile == null)
        {
            return;
        }
        currentPlayerProfile.isLefty = lefty;
        string userName = currentPlayerProfile.skyGolfUserName;
        // The database row is rewritten only for a logged-in user whose row already exists.
        if (isUserLoggedIn && DBManager.Instance().SearchForUserBySelviZoUserName(ref userName))
        {
            DBManager.Instance().SaveUser(currentPlayerProfile);
        }
    }

    private void FinishProfile(PlayerProfile profile)
    {
        currentPlayerProfile = profile;
        isProfileFinishedBuilding = true;
    }

    private void EndSession()
    {
        if (sessionRowId > 0)
        {
            // Rounded to whole seconds: a start at Time.time 10.2 and an end at 75.9 store 66.
            DBManager.Instance().SetSessionSeconds(sessionRowId, Mathf.RoundToInt(Time.time - sessionStartTime));
            sessionRowId = 0;
        }
    }

    private PlayerProfile NewProfile(string userName)
    {
        PlayerProfile profile = new PlayerProfile();
        profile.skyGolfUserName = userName;
        profile.email = string.Empty;
        profile.firstName = string.Empty;
        profile.lastName = string.Empty;
        // A new profile takes the stored handedness flag, with empty email and names; customerID
        // keeps its default.
        profile.isLefty = ES2.Exists(sES2OfflineLefty) && ES2.Load<bool>(sES2OfflineLefty);
        return profile;
    }

    private static PlayerProfile ParseProfile(string json)
    {
        // GetProperty throws when a key is missing, so the answer must hold userName, email,
        // firstName, lastName and customerId.
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            JsonElement root = doc.RootElement;
            PlayerProfile profile = new PlayerProfile();
            profile.skyGolfUserName = root.GetProperty("userName").GetString();
            profile.email = root.GetProperty("email").GetString();
            profile.firstName = root.GetProperty("firstName").GetString();
            profile.lastName = root.GetProperty("lastName").GetString();
            profile.customerID = root.GetProperty("customerId").GetInt32();
            return profile;
        }
    }
}
