// Stand-in for UnityEngine's WWW (no engine on these machines): real HTTP GETs through a shared HttpClient,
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

        public WWW(string url)
        {
            this.url = url;
            Task task = Task.Run(Fetch);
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

        async Task Fetch()
        {
            try
            {
                using (var response = await client.GetAsync(url))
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
}
