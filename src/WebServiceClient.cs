/*
 * Sends GET requests to a base URL read from a text resource and reports each answer through a
 * callback. Each request runs as a coroutine on a host object that is created on first use and
 * kept across scene loads. Get starts Send, which builds the URL, waits for WWW, and then calls
 * onDone once with either the answer or an error.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends the account calls to the web service. Its base URL is the one setting
/// Resources/WebServiceUrl; answers arrive a few frames later through a coroutine.
/// </summary>
public class WebServiceClient : MonoBehaviour
{
    public const string UrlSetting = "WebServiceUrl";

    private static WebServiceClient _instance;

    private static WebServiceClient Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("WebServiceClient");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<WebServiceClient>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The resource is loaded on every read. A missing resource gives an empty string, which Send
    /// and NetworkInternetVerification both treat as no address.
    /// </summary>
    public static string BaseUrl
    {
        get
        {
            TextAsset setting = Resources.Load<TextAsset>(UrlSetting);
            return setting == null ? string.Empty : setting.text.Trim();
        }
    }

    /// <summary>
    /// GET base/path?name=value&... ; onDone gets (answer, null) or (null, error).
    /// </summary>
    public static void Get(string path, Action<string, string> onDone, params string[] nameValuePairs)
    {
        Instance.StartCoroutine(Instance.Send(path, nameValuePairs, onDone));
    }

    private IEnumerator Send(string path, string[] nameValuePairs, Action<string, string> onDone)
    {
        string baseUrl = BaseUrl;
        if (baseUrl == string.Empty)
        {
            // StartCoroutine runs up to the first yield at once, so in this case onDone is called
            // before Get returns.
            onDone(null, "No web service address is set");
            yield break;
        }
        // Trimming the slash avoids a doubled one: "base/" plus "ping" gives "base/ping".
        StringBuilder url = new StringBuilder(baseUrl.TrimEnd('/')).Append('/').Append(path);
        // Arguments are read as name, value pairs, and a trailing name without a value is dropped.
        // For example, ("serial", "A1", "customerId", "7") gives ?serial=A1&customerId=7. Only
        // values are escaped, and a null value becomes empty.
        for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
        {
            url.Append(i == 0 ? '?' : '&').Append(nameValuePairs[i]).Append('=')
               .Append(Uri.EscapeDataString(nameValuePairs[i + 1] ?? string.Empty));
        }
        WWW www = new WWW(url.ToString());
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            onDone(null, www.error);
        }
        else
        {
            // Null text becomes empty, so callers can call Trim on any answer that comes without
            // an error.
            onDone(www.text ?? string.Empty, null);
        }
    }
}
