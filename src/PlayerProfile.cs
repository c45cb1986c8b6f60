/// <summary>
/// The signed-in player's account data, as the web service or the local database holds it.
/// </summary>
public class PlayerProfile
{
    public string skyGolfUserName;
    public string email;
    public string firstName;
    public string lastName;
    public int customerID;
    public bool isLefty;
}
