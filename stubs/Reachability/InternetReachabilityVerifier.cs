// Stand-in for the InternetReachabilityVerifier asset: checks real internet access by a GET of a verification URL.
using System.Collections;
using UnityEngine;

/// <summary>
/// status becomes NetVerified when the verification URL answers with the expected text, Offline
/// otherwise; it re-checks every recheckSeconds. The URL is the base URL held in the resource
/// named by urlSetting, plus verificationPath.
/// </summary>
public class InternetReachabilityVerifier : MonoBehaviour
{
    public enum Status
    {
        PendingVerification,
        NetVerified,
        Offline
    }

    public string urlSetting = "WebServiceUrl";
    public string verificationPath = "ping";
    public string expectedText = "pong";
    public float recheckSeconds = 10f;

    private static InternetReachabilityVerifier _instance;

    /// <summary>
    /// The scene's verifier, or one created on its own object when the scene has none.
    /// </summary>
    public static InternetReachabilityVerifier Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("InternetReachabilityVerifier");
                DontDestroyOnLoad(go);
                go.AddComponent<InternetReachabilityVerifier>();
            }
            return _instance;
        }
    }

    public Status status { get; private set; }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            return;
        }
        _instance = this;
        status = Status.PendingVerification;
    }

    void OnEnable()
    {
        if (_instance == this)
        {
            StartCoroutine(Verify());
        }
    }

    private IEnumerator Verify()
    {
        while (true)
        {
            TextAsset setting = Resources.Load<TextAsset>(urlSetting);
            string baseUrl = setting == null ? string.Empty : setting.text.Trim();
            if (baseUrl == string.Empty)
            {
                status = Status.Offline;
            }
            else
            {
                WWW www = new WWW(baseUrl.TrimEnd('/') + "/" + verificationPath);
                yield return www;
                status = string.IsNullOrEmpty(www.error) && www.text != null && www.text.Trim() == expectedText
                    ? Status.NetVerified : Status.Offline;
            }
            yield return new WaitForSeconds(recheckSeconds);
        }
    }
}
