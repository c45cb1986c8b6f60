// Stand-in for UnityEngine's WebCamTexture and WebCamDevice (no engine on these machines): no camera,
// a "frame" is a blank (all black) picture of the requested size.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; }
    }

    public class WebCamTexture : Texture
    {
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            width = requestedWidth;
            height = requestedHeight;
        }

        public void Play() { }
        public void Stop() { }

        public Color[] GetPixels()
        {
            var frame = new Color[width * height];
            for (int i = 0; i < frame.Length; i++) frame[i] = Color.black;
            return frame;
        }
    }
}
