// Stand-in for the sign-in and account web service the client talks to: a small HTTP server on 127.0.0.1, data in a JSON file.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// GET calls, answers in plain text ("ERROR:message" on failure) or JSON:
/// ping → "pong"; account/create?userName&amp;passwordHash&amp;email&amp;sex&amp;firstName&amp;lastName → customer id;
/// user/authenticate?userName&amp;passwordHash → session GUID; user/resetpassword?email → "OK";
/// device/register?serial&amp;customerId → "OK"; user/profile?session → profile JSON;
/// user/sessions?session → JSON array of {activity, startTime, seconds}.
/// </summary>
public class WebServiceStandIn
{
    public class SyncedSession
    {
        public int activity;
        public string startTime;
        public int seconds;
    }

    private class Customer
    {
        public int customerId;
        public string userName, email, passwordHash, sex, firstName, lastName;
        public List<SyncedSession> sessions = new List<SyncedSession>();
    }

    private class Data
    {
        public int nextCustomerId = 1001;
        public List<Customer> customers = new List<Customer>();
        public Dictionary<string, int> devices = new Dictionary<string, int>();
    }

    private static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

    private readonly string file;
    private readonly object gate = new object();
    private readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
    private Data data;
    private HttpListener listener;

    public WebServiceStandIn(string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        file = Path.Combine(dataDir, "webservice.json");
        data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file), json) : new Data();
    }

    /// <summary>
    /// Listens on a free loopback port and returns the base URL (ending in "/").
    /// </summary>
    public string Start()
    {
        for (int attempt = 0; ; attempt++)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            try
            {
                listener.Start();
                Thread thread = new Thread(Serve);
                thread.IsBackground = true;
                thread.Start(listener);
                return url;
            }
            catch (HttpListenerException)
            {
                listener.Close();
                if (attempt >= 5) throw;
            }
        }
    }

    public void Stop()
    {
        if (listener != null)
        {
            listener.Close();
            listener = null;
        }
    }

    /// <summary>
    /// Host call: a session the user played elsewhere, handed out by user/sessions.
    /// </summary>
    public void AddSyncedSession(string userName, int activity, string startTime, int seconds)
    {
        lock (gate)
        {
            FindByName(userName).sessions.Add(new SyncedSession { activity = activity, startTime = startTime, seconds = seconds });
            Save();
        }
    }

    private void Serve(object state)
    {
        HttpListener l = (HttpListener)state;
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = l.GetContext();
            }
            catch (Exception)
            {
                return;     // stopped
            }
            string answer;
            lock (gate)
            {
                answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString);
            }
            byte[] body = Encoding.UTF8.GetBytes(answer ?? "ERROR:Unknown call");
            try
            {
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // the client went away or the server stopped
            }
        }
    }

    private string Answer(string path, NameValueCollection q)
    {
        switch (path)
        {
            case "ping":
                return "pong";
            case "account/create":
                return CreateAccount(q);
            case "user/authenticate":
            {
                Customer c = FindByName(q["userName"]);
                if (c == null || c.passwordHash != q["passwordHash"])
                    return "ERROR:Invalid user name or password";
                string guid = Guid.NewGuid().ToString();
                sessions[guid] = c.customerId;
                return guid;
            }
            case "user/resetpassword":
                return FindByEmail(q["email"]) != null ? "OK" : "ERROR:No account uses that email address";
            case "device/register":
            {
                string serial = (q["serial"] ?? string.Empty).Trim();
                int id;
                if (!int.TryParse(q["customerId"], out id) || data.customers.Find(c => c.customerId == id) == null)
                    return "ERROR:Unknown customer";
                if (serial == string.Empty)
                    return "ERROR:No device serial";
                if (data.devices.ContainsKey(serial))
                    return "ERROR:This device is already registered";
                data.devices[serial] = id;
                Save();
                return "OK";
            }
            case "user/profile":
            case "user/sessions":
            {
                int id;
                if (q["session"] == null || !sessions.TryGetValue(q["session"], out id))
                    return "ERROR:Unknown session";
                Customer c = data.customers.Find(x => x.customerId == id);
                if (path == "user/sessions")
                    return JsonSerializer.Serialize(c.sessions, json);
                return JsonSerializer.Serialize(new { userName = c.userName, email = c.email, firstName = c.firstName, lastName = c.lastName, customerId = c.customerId });
            }
        }
        return null;
    }

    private string CreateAccount(NameValueCollection q)
    {
        string userName = (q["userName"] ?? string.Empty).Trim();
        string email = (q["email"] ?? string.Empty).Trim();
        if (userName == string.Empty || email == string.Empty || string.IsNullOrEmpty(q["passwordHash"]))
            return "ERROR:User name, email and password are required";
        if (FindByEmail(email) != null)
            return "ERROR:Email address is already registered";
        if (FindByName(userName) != null)
            return "ERROR:User name is already taken";
        Customer c = new Customer
        {
            customerId = data.nextCustomerId++, userName = userName, email = email, passwordHash = q["passwordHash"],
            sex = q["sex"], firstName = q["firstName"] ?? string.Empty, lastName = q["lastName"] ?? string.Empty
        };
        data.customers.Add(c);
        Save();
        return c.customerId.ToString();
    }

    private Customer FindByName(string userName)
    {
        return data.customers.Find(c => string.Equals(c.userName, (userName ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
    }

    private Customer FindByEmail(string email)
    {
        return data.customers.Find(c => string.Equals(c.email, (email ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
    }

    private void Save()
    {
        File.WriteAllText(file, JsonSerializer.Serialize(data, json));
    }
}
