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
        public bool orthographic { get; set; }
        // Half the world depth (along z) the screen shows, for every camera here.
        public float orthographicSize { get; set; } = 5f;
        float aspect => (float)Screen.width / Screen.height;

        // The enabled camera tagged MainCamera (or named "Main Camera") on an active object.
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

        // Viewport (0..1, 0..1, depth below the camera) <-> world: x -> world x, y -> world z, depth -> camera height minus world y.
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
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        // A ray straight down from the camera's height through the world point under the screen point.
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), Vector3.down);
    }
}
