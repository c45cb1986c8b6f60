// Stand-in for UnityEngine's SerializeField attribute and SendMessageOptions (no engine on these machines).
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute { }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
