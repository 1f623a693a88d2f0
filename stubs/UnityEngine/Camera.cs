// Stand-in for the engine's Camera and Screen (not the real library), written from the scripts
// that call them: an orthographic camera at its transform's position (its rotation is ignored)
// with the aspect of the screen; z of a projected point is its depth in front of the camera.
namespace UnityEngine {
    public static class Screen {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public class Camera : Behaviour {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float aspect => (float)Screen.width / Screen.height;

        // The Camera of the active object tagged "MainCamera".
        public static Camera main {
            get {
                foreach (GameObject g in Engine.objects)
                    if (!g.dying && g.tag == "MainCamera" && g.activeInHierarchy && !g.IsPrefab) {
                        Camera c = g.GetComponent<Camera>();
                        if (c != null) return c;
                    }
                return null;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position) {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f,
                (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (position.y - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }
}
