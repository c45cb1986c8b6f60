using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Signs the player in with the web service and asks it for password resets.
/// </summary>
public class User
{
    private static readonly User _instance = new User();

    public static User instance
    {
        get { return _instance; }
    }

    public void AuthenticateUser(string user, string password)
    {
        AuthenticateUserHash(user, ConvertPasswordToHash(password));
    }

    /// <summary>
    /// Answers LoginManager.RespondToSessionGUID_Callback with the session GUID or "ERROR:message".
    /// </summary>
    public void AuthenticateUserHash(string user, string hashedPassword)
    {
        WebServiceClient.Get("user/authenticate", delegate(string answer, string error)
        {
            GameObject login = CManagerTrackedGameObjects.instance.FindGameObject("Login");
            if (login == null)
            {
                return;
            }
            login.GetComponent<LoginManager>().RespondToSessionGUID_Callback(error != null ? "ERROR:" + error : answer.Trim());
        }, "userName", user, "passwordHash", hashedPassword);
    }

    /// <summary>
    /// Lower-case hex SHA-256 of the UTF-8 password; the same password always gives the same text.
    /// </summary>
    public string ConvertPasswordToHash(string password)
    {
        using (SHA256 sha = SHA256.Create())
        {
            byte[] digest = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
            StringBuilder hex = new StringBuilder(digest.Length * 2);
            foreach (byte b in digest)
            {
                hex.Append(b.ToString("x2"));
            }
            return hex.ToString();
        }
    }

    /// <summary>
    /// Answers UIRegistration.ResetPasswordReturned: (message, true) for a known email, else the service's message.
    /// </summary>
    public void ResetPassword(string email)
    {
        WebServiceClient.Get("user/resetpassword", delegate(string answer, string error)
        {
            string message = error ?? answer.Trim();
            bool isReset = error == null && !message.StartsWith("ERROR:");
            if (message.StartsWith("ERROR:"))
            {
                message = message.Substring(6);
            }
            if (UIRegistration.Instance() != null)
            {
                UIRegistration.Instance().ResetPasswordReturned(message, isReset);
            }
        }, "email", email.Trim());
    }
}
