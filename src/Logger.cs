using DalviRel.Security.Interfaces;
using es2AppLog;

namespace MibeNia
{
    /// <summary>
    /// The wrapper's log lines go to the app log and the console.
    /// </summary>
    public class Logger : ILogger
    {
        public void Log(string message)
        {
            AppLog.Log(message, true);
        }
    }
}
