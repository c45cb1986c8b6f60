// Stand-in for UnityEngine's Renderer (no engine on these machines): nothing is drawn; visible while
// enabled and active in the hierarchy (no culling).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // Unity hands out a material of this renderer's own; here one is made when none is set yet.
        public Material material
        {
            get { if (sharedMaterial is null) sharedMaterial = new Material(); return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }
}
