using UnityEngine;

/// <summary>
/// Whether the web service can be reached: a cached state, refreshed by pinging the service.
/// </summary>
public class NetworkInternetVerification : MonoBehaviour
{
    public enum NET_STATES
    {
        WAITING,                // nothing asked yet
        WAITING_TO_VERIFY,      // first ping on its way
        VERIFIED_ONLINE,
        VERIFIED_OFFLINE,       // the service did not answer as expected
        NETWORKS_UNAVAILABLE    // no service address is set
    }

    public const string PingAnswer = "pong";
    public const float RecheckSeconds = 10f;

    private static NetworkInternetVerification _instance;

    public static NetworkInternetVerification instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("NetworkInternetVerification");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<NetworkInternetVerification>();
            }
            return _instance;
        }
    }

    private NET_STATES state = NET_STATES.WAITING;
    private bool checking;
    private float nextCheckTime;

    /// <summary>
    /// Pings as soon as the object exists (LoginManager creates it in Awake), then every
    /// RecheckSeconds, so the cached state follows the network even when nobody asks.
    /// </summary>
    void Update()
    {
        VerifyInternetAvailability();
    }

    /// <summary>
    /// Returns the cached state at once; starts a new ping when the last one is old enough.
    /// </summary>
    public NET_STATES VerifyInternetAvailability()
    {
        if (!checking && Time.time >= nextCheckTime)
        {
            if (WebServiceClient.BaseUrl == string.Empty)
            {
                state = NET_STATES.NETWORKS_UNAVAILABLE;
                nextCheckTime = Time.time + RecheckSeconds;
                return state;
            }
            checking = true;
            if (state == NET_STATES.WAITING)
            {
                state = NET_STATES.WAITING_TO_VERIFY;
            }
            WebServiceClient.Get("ping", delegate(string answer, string error)
            {
                state = error == null && answer.Trim() == PingAnswer ? NET_STATES.VERIFIED_ONLINE : NET_STATES.VERIFIED_OFFLINE;
                checking = false;
                nextCheckTime = Time.time + RecheckSeconds;
            });
        }
        return state;
    }
}
