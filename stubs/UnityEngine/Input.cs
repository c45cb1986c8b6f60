// Stand-in for UnityEngine's Input, LocationService and its types (no engine on these machines):
// the user has location off, so Start does nothing and the status stays Stopped.
namespace UnityEngine
{
    public static class Input
    {
        public static LocationService location { get; } = new LocationService();
    }

    public class LocationService
    {
        public bool isEnabledByUser => false;
        public LocationServiceStatus status => LocationServiceStatus.Stopped;
        public void Start() { }
        public void Stop() { }
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
    }
}
