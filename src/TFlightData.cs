/// <summary>
/// One shot's record in a session's history.
/// </summary>
public class TFlightData
{
}
