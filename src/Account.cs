using System;
using UnityEngine;

/// <summary>
/// Creates accounts with the web service.
/// </summary>
public class Account
{
    private static readonly Account _instance = new Account();

    public static Account instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The names arrive with spaces as %20. Answers UIRegistration.AccountCreated; on success the
    /// new account becomes the current profile with its customer id.
    /// </summary>
    public void CreateAccount(string userName, string password, string email, string sex, string firstName, string lastName)
    {
        string first = Uri.UnescapeDataString(firstName);
        string last = Uri.UnescapeDataString(lastName);
        WebServiceClient.Get("account/create", delegate(string answer, string error)
        {
            string message = error ?? answer.Trim();
            int customerID = 0;
            bool isCreated = error == null && int.TryParse(message, out customerID);
            if (isCreated)
            {
                ApplicationDataManager.instance.SetCreatedAccount(userName, email, first, last, customerID);
                message = "Account created";
            }
            else if (message.StartsWith("ERROR:"))
            {
                message = message.Substring(6);
            }
            if (UIRegistration.Instance() != null)
            {
                UIRegistration.Instance().AccountCreated(message, isCreated);
            }
        }, "userName", userName, "passwordHash", User.instance.ConvertPasswordToHash(password), "email", email,
           "sex", sex, "firstName", first, "lastName", last);
    }
}
