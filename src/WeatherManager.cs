/// <summary>
/// Holds the weather the ball-flight model is given.
/// </summary>
public class WeatherManager : MonoSingleton<WeatherManager>
{
    public static WeatherManager instance
    {
        get { return Singleton; }
    }

    /// <summary>
    /// Wind speed, direction and humidity are kept as text in whatever form the caller gives, for
    /// example "50%" with its sign.
    /// </summary>
    public string windSpeed = "0";
    public string windDirection = "None";
    public string humidity = "50%";
    public float altitude = 500;
    public float temperature;

    /// <summary>
    /// Each setter stores its argument unchanged, with no range or format check. Temperature stays
    /// 0 until SetTemp is called.
    /// </summary>
    public void SetWindSpeed(string speed)
    {
        windSpeed = speed;
    }

    public void SetWindDirection(string direction)
    {
        windDirection = direction;
    }

    public void SetHumidity(string value)
    {
        humidity = value;
    }

    public void SetAltitude(float value)
    {
        altitude = value;
    }

    public void SetTemp(float value)
    {
        temperature = value;
    }
}
