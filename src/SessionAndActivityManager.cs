/*
 * Polls each frame in Update and, while the player is logged in online with a session ID and a
 * profile, asks the web service for the player's sessions and adds to the local database those it
 * lacks. The syncing flag keeps one request at a time. After each answer, whether success or
 * failure, nextSyncTime holds off the next request for SyncLockoutSeconds.
 * ResetServerForDataSyncLockout clears the completion flag and the lockout, so the next Update can
 * sync at once. The instance property creates the host object on first access and keeps it across
 * scene loads.
 */
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Copies the player's sessions from the web service into the local database while logged in online.
/// After a sync the next one waits for the lockout, unless the lockout is reset (a new login).
/// </summary>
public class SessionAndActivityManager : MonoBehaviour
{
    /// <summary>
    /// The lockout is 300 seconds, or five minutes, counted from the answer and not from the
    /// request.
    /// </summary>
    public const float SyncLockoutSeconds = 300f;

    private static SessionAndActivityManager _instance;

    public static SessionAndActivityManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SessionAndActivityManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SessionAndActivityManager>();
            }
            return _instance;
        }
    }

    public bool isSyncFromServerComplete { get; private set; }

    private bool syncing;
    private float nextSyncTime;

    public void ResetServerForDataSyncLockout()
    {
        isSyncFromServerComplete = false;
        nextSyncTime = 0f;
    }

    void Update()
    {
        ApplicationDataManager data = ApplicationDataManager.instance;
        if (syncing || Time.time < nextSyncTime || !data.isUserLoggedIn || data.isOfflineMode || string.IsNullOrEmpty(data.sessionID) || data.currentPlayerProfile == null)
        {
            return;
        }
        syncing = true;
        // The user name is read before the request, so sessions are stored under the profile that
        // was current when they were asked for.
        string userName = data.currentPlayerProfile.skyGolfUserName;
        WebServiceClient.Get("user/sessions", delegate(string answer, string error)
        {
            syncing = false;
            // The lockout is also set on failure, so a failing service is asked again at most once
            // per lockout.
            nextSyncTime = Time.time + SyncLockoutSeconds;
            // The service reports its own errors as answer text that starts with "ERROR:", apart
            // from transport errors.
            if (error != null || answer.StartsWith("ERROR:"))
            {
                Debug.LogWarning("Session sync failed: " + (error ?? answer));
                return;
            }
            StoreSessions(userName, answer);
            isSyncFromServerComplete = true;
        }, "session", data.sessionID);
    }

    private static void StoreSessions(string userName, string json)
    {
        DBManager db = DBManager.Instance();
        // Expects a JSON array of objects with activity, startTime (text in DBManager.TimeFormat)
        // and seconds. Parse, GetProperty, GetInt32 and ParseExact throw on any other shape.
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            foreach (JsonElement s in doc.RootElement.EnumerateArray())
            {
                int activity = s.GetProperty("activity").GetInt32();
                string start = s.GetProperty("startTime").GetString();
                // A session is added only when HasSession does not report it for this user,
                // activity and start text, so a repeat sync adds only new sessions.
                if (!db.HasSession(userName, activity, start))
                {
                    db.AddSession(userName, activity, System.DateTime.ParseExact(start, DBManager.TimeFormat, System.Globalization.CultureInfo.InvariantCulture),
                        s.GetProperty("seconds").GetInt32());
                }
            }
        }
    }
}
