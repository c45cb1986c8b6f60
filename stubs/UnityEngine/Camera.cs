// Stand-in for UnityEngine's Camera (no engine on these machines): nothing is drawn; points are projected
// with a plain perspective through the camera's transform.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.SceneObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.activeInHierarchy) return cam;
                }
                return null;
            }
        }

        // Viewport x,y in 0..1 across the view; z = distance along the camera's forward axis.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0) * p.z;
            float halfWidth = halfHeight * aspect;
            return new Vector3(0.5f + 0.5f * p.x / halfWidth, 0.5f + 0.5f * p.y / halfHeight, p.z);
        }
    }
}
