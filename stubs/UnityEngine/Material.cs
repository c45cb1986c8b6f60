// Stand-in for UnityEngine's Material (no engine on these machines): holds a main texture and per-property offset/scale.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Material has no parameterless constructor, while this stub's gives an empty material
    /// with no texture.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { }
        public Material(Material source)
        {
            mainTexture = source.mainTexture;
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Texture mainTexture { get; set; }

        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public void SetTextureScale(string propertyName, Vector2 scale) => scales[propertyName] = scale;
    }
}
