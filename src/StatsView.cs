/// <summary>
/// Time axis of the stats graph.
/// </summary>
public enum StatsView
{
    Weeks,
    Months
}
