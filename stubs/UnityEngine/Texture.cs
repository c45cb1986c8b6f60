// Stand-in for UnityEngine's Texture and Texture2D (no engine on these machines): a size and a pixel array, never drawn.
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length) throw new System.ArgumentException("SetPixels: array size does not match the texture");
            colors.CopyTo(pixels, 0);
        }

        public void Apply() { }

        // Used by Resources.Load for a .png: a blank texture of the size given in the PNG header (IHDR).
        internal static Texture2D FromPngFile(string path)
        {
            byte[] head = new byte[24];
            using (var f = File.OpenRead(path)) f.ReadExactly(head, 0, 24);
            int w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
            int h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
            return new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(path) };
        }
    }
}
