/*
 * Shows a badge's title and image when an achievement is unlocked and records the unlock for one
 * email in ES2 storage. Start fills the badge list, and AchievementUnlocked searches that list, so
 * Start must run first. Save keeps a per-email unlock counter and stores each badge id under a key
 * numbered by that counter.
 */
using UnityEngine;

public class Badge : MonoBehaviour
{

   
    public UILabel Text;
    public UITexture texture;
    private int AchievementsUnlocked;

    public string Email = "player@example.com";
    
    /// <summary>
    /// These numeric values are the badge ids that Save writes to storage.
    /// </summary>
    public enum BADGES
    {
        BADGE1 = 1,
        BADGE2 = 2,
        BADGE3 = 3,
        BADGE4 = 4,

    }

    public struct BadgeData
    {
        public string BadgeTitle;
        public string BadgeTexture;
        public BADGES badge;

        public BadgeData(string title, string texture, BADGES b)
        {
            BadgeTitle = title;
            BadgeTexture = texture;
            badge = b;
        }  
    }


    public System.Collections.Generic.List<BadgeData> AvailableBadges = new System.Collections.Generic.List<BadgeData>();

    // Use this for initialization
	public void Start ()
    {
        AvailableBadges.Add(new BadgeData("Great hit!","_Textures/test_badge_01",BADGES.BADGE1));
        AvailableBadges.Add(new BadgeData("Hit the ball over 200 yards!", "_Textures/test_badge_02", BADGES.BADGE2));
        AvailableBadges.Add(new BadgeData("You won a nearest 'pin to' game!", "_Textures/test_badge_03", BADGES.BADGE3));
        AvailableBadges.Add(new BadgeData("This is an awesome achievement!", "_Textures/test_badge_04", BADGES.BADGE4));

	}



    /// <summary>
    /// Reads the stored counter, or uses 0 when the key is absent, and then increments it. Unlock
    /// numbers therefore start at 1: after two earlier unlocks, the counter becomes 3 and the id
    /// goes under Email + "BadgeID3".
    /// </summary>
    void Save(string Email, int badgeid)
    {
        AchievementsUnlocked = 0;

        if (!ES2.Exists(Email + "AchievementsUnlocked"))
        {
            AchievementsUnlocked = 0;
        }
        else
        {
            AchievementsUnlocked = ES2.Load<int>(Email+"AchievementsUnlocked");
        }

        AchievementsUnlocked++;
        
        ES2.Save(AchievementsUnlocked, Email + "AchievementsUnlocked");

        // The counter is saved before this id, so one unlock's keys are written in that order.
        ES2.Save(badgeid, Email + "BadgeID" + AchievementsUnlocked);
    }


    public void Load(string Email)
    {

    }


	public void AchievementUnlocked(BADGES achiev)
    {
        BadgeData b = AvailableBadges.Find(a => a.badge == achiev);

        // The texture path is relative to a Resources folder, for example
        // "_Textures/test_badge_03".
        Texture t = (Texture)Resources.Load(b.BadgeTexture);
        Text.text = b.BadgeTitle;
        texture.mainTexture = t;

        Save(Email, (int)b.badge);

        
    }

    public void Test()
    {
        AchievementUnlocked(BADGES.BADGE3);
    }
}
