/// <summary>
/// Session count and total seconds played, both as integer text.
/// </summary>
public class DataSummary
{
    public string theCount = "0";
    public string time = "0";
}
