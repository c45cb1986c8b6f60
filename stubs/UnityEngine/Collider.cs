// Stand-in for UnityEngine's Collider and BoxCollider (no engine on these machines): no physics; an enabled
// collider is what lets a click reach its object (EngineHost.Click).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 center { get; set; }
    }
}
