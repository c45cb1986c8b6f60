/// <summary>
/// Holds the application's version string in one shared static field.
/// </summary>
public static class SoftwareVersion
{
	public static string Version = "v2.0.37";	
}
