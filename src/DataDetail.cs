/// <summary>
/// Detail row of the stats screen; the screen keeps an empty list of them between redraws.
/// </summary>
public class DataDetail
{
}
