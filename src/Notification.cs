/*
 * Shows notification messages in a label and stores each one for an email in ES2. Every entry uses
 * three numbered keys (text, read flag and date) plus a shared TotalNotifications count.
 * DisplayNotification shows the message with the count appended and then saves it as unread. Load
 * walks indices 1 to the stored total and builds a NotificationData for each one.
 */
using UnityEngine;

public class Notification : MonoBehaviour {

    public UILabel lblNotificationText;

    public string Email = "player@example.com";

    public struct NotificationData
    {
        public string NotificationText;
        public System.DateTime DateReceived;
        public bool IsRead;
    }

    

    public void DisplayNotification(string message)
    {
        int totalNotifications=0;

        if (ES2.Exists(Email + "TotalNotifications"))
        {
            totalNotifications = ES2.Load<int>(Email + "TotalNotifications");
        }

        // The count is read before Save increments it, so the first message shows "message 0" but
        // is stored as entry 1.
        lblNotificationText.text = message + " " + totalNotifications;

        NotificationData d = new NotificationData();

        d.NotificationText = lblNotificationText.text;
        d.DateReceived = System.DateTime.Now;
        d.IsRead = false;

        Save(d);
    }


    /// <summary>
    /// Text, read flag and date go under the new index before the total is updated, so the total
    /// never points at an index that has not been written.
    /// </summary>
    public void Save(NotificationData message)
    {
        int totalNotifications = 0;
        if (!ES2.Exists(Email+"TotalNotifications"))
        {
            totalNotifications = 0;
        }
        else
        {
          totalNotifications = ES2.Load<int>(Email+"TotalNotifications");
        }

        // Incrementing first makes indices start at 1: with a stored total of 2, the new entry
        // goes under index 3.
        totalNotifications++;

        ES2.Save(message.NotificationText, Email + "Notification" + totalNotifications);
        ES2.Save(message.IsRead, Email + "IsRead" + totalNotifications);
        // The round-trip "o" format keeps the full date and time, so Load can parse it back with
        // DateTime.Parse.
        ES2.Save(message.DateReceived.ToString("o"), Email + "DateReceived" + totalNotifications);
        ES2.Save(totalNotifications, Email + "TotalNotifications");

    }

    public void Load()
    {
        System.Collections.Generic.List<NotificationData> NotificationObjects = new System.Collections.Generic.List<NotificationData>();
       
        int EndOfSavedNotifications = 0;

        if (!ES2.Exists(Email + "TotalNotifications"))
        {
            EndOfSavedNotifications = 0;
        }
        else
        {
            EndOfSavedNotifications = ES2.Load<int>(Email + "TotalNotifications");
        }

        if (EndOfSavedNotifications > 0)
        {
            // The inclusive range 1 to the total matches the numbering Save uses.
            for (int i = 1; i <= EndOfSavedNotifications; i++)
            {
                NotificationData temp = new NotificationData();

                // A missing key leaves that field at its default: null text, DateTime.MinValue or
                // false.
                if (ES2.Exists(Email+"Notification"+i))
                {
                    temp.NotificationText = ES2.Load<string>(Email+"Notification"+i);
                    
                    
                }

                if (ES2.Exists(Email+"DateReceived"+i))
                {
                    string s = ES2.Load<string>(Email + "DateReceived" + i);
                    System.DateTime received = System.DateTime.Parse(s);
                    temp.DateReceived = received;
                }

                if (ES2.Exists(Email+"IsRead"+i))
                {
                    temp.IsRead = ES2.Load<bool>(Email+"IsRead"+i);
                    
                }

                NotificationObjects.Add(temp);
            }
        }
    }


    public void OnClick()
    {
        DisplayNotification("Yay! you received a notification!");
    }
}
