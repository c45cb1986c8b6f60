// Stand-in for UnityEngine's WWW (no engine on these machines): real HTTP through a shared HttpClient,
// started at once on a worker thread; isDone turns true when the response (or the failure) is in. Each frame
// first waits (up to 10 s) for the requests already in flight, so an answer arrives on the next frame and runs repeat.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        static readonly List<Task> inFlight = new List<Task>();

        byte[] body = new byte[0];
        string failure;
        volatile bool done;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task task = Task.Run(() => Fetch(postData, headers));
            lock (inFlight) inFlight.Add(task);
        }

        internal static void AwaitInFlight()
        {
            Task[] tasks;
            lock (inFlight) { tasks = inFlight.ToArray(); inFlight.Clear(); }
            Task.WaitAll(tasks, System.TimeSpan.FromSeconds(10));
        }

        public string url { get; }
        public bool isDone => done;
        public string error => done ? failure : null;
        public byte[] bytes => done ? body : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                            request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(request))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (System.Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }
    }

    public class WWWForm
    {
        readonly StringBuilder fields = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (fields.Length > 0) fields.Append('&');
            fields.Append(System.Uri.EscapeDataString(fieldName)).Append('=').Append(System.Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

        public byte[] data => Encoding.UTF8.GetBytes(fields.ToString());

        public Dictionary<string, string> headers =>
            new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }
}
