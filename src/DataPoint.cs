using System;

/// <summary>
/// One point of the stats graph: a day and its value (sessions played that day).
/// </summary>
public class DataPoint
{
    public DateTime date;
    public float value;
}
