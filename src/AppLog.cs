using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace es2AppLog
{
    /// <summary>
    /// Session log in persistentDataPath. The first line written in a data folder moves the last
    /// session's file to the previous log, so the debug panel can mail either one.
    /// </summary>
    public static class AppLog
    {
        const string CurrentFile = "applog_current.txt";
        const string PreviousFile = "applog_previous.txt";

        static string mSessionFolder;

        /// <summary>
        /// echo also prints the line to the console; stamp puts the date and time in front of it.
        /// </summary>
        public static void Log(string msg, bool echo = false, bool stamp = false)
        {
            string line = stamp ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ", CultureInfo.InvariantCulture) + msg : msg;
            if (echo)
            {
                Debug.Log(line);
            }
            StartSession();
            File.AppendAllText(Path.Combine(mSessionFolder, CurrentFile), line + "\n");
        }

        /// <summary>
        /// Opens the mail client with the current (true) or previous (false) log as its body.
        /// </summary>
        public static void SendToEmail(bool current)
        {
            StartSession();
            string path = Path.Combine(mSessionFolder, current ? CurrentFile : PreviousFile);
            string body = File.Exists(path) ? File.ReadAllText(path) : "";
            string subject = current ? "Current application log" : "Previous application log";
            Application.OpenURL("mailto:?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
        }

        static void StartSession()
        {
            string folder = Application.persistentDataPath;
            if (mSessionFolder == folder)
            {
                return;
            }
            mSessionFolder = folder;
            string current = Path.Combine(folder, CurrentFile);
            if (File.Exists(current))
            {
                File.Copy(current, Path.Combine(folder, PreviousFile), true);
                File.Delete(current);
            }
        }
    }
}
