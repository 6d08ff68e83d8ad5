// Stand-in for Unity's UnityEngine.Camera and Screen (engine not available here): screen x/y map plainly to world x/z around the camera.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 160f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        // Half the world height (along z) the screen shows; the same scale serves perspective cameras.
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.s_objects)
                    if (g.activeInHierarchy && (g.tag == "MainCamera" || g.name == "Main Camera"))
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        // Viewport (0..1, 0..1, depth below the camera) <-> world: x -> world x, y -> world z, z -> camera height minus world y.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position; float h = orthographicSize;
            return new Vector3((p.x - c.x) / (2f * h * aspect) + 0.5f, (p.z - c.z) / (2f * h) + 0.5f, c.y - p.y);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position; float h = orthographicSize;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * h * aspect, c.y - v.z, c.z + (v.y - 0.5f) * 2f * h);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        // A ray straight down from the camera's height through the world point under the screen point.
        public Ray ViewportPointToRay(Vector3 v) => new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, 0f)), Vector3.down);
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }
}
