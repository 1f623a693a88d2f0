// Stand-in for the engine's sound and drawing types (not the real library), written from the
// scripts' calls: they hold what the scripts set; nothing is played or drawn.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        bool played;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;

        // A disabled or inactive source does not play, and switching it off stops it.
        public bool isPlaying => played && enabled && gameObject.activeInHierarchy;

        public void Play() {
            played = enabled && gameObject.activeInHierarchy;
        }
    }

    public class Material : Object {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out Vector4 v) ? v : default;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Renderer : Component {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }

    public class SpriteRenderer : Renderer {
        public Color color { get; set; } = Color.white;
    }

    public class Mesh : Object {
        Vector3[] verts = new Vector3[0];

        // Both ways a copy, so callers never share the mesh's own array.
        public Vector3[] vertices {
            get => (Vector3[])verts.Clone();
            set => verts = (Vector3[])value.Clone();
        }

        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component {
        public Mesh mesh { get; set; }
    }

    public class Animator : Behaviour {
        public string LastTrigger { get; private set; }

        public void SetTrigger(string name) {
            LastTrigger = name;
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState {
        public Color textColor { get; set; }
    }

    public class GUIStyle {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI {
        public static string LastLabel { get; private set; }

        public static void Label(Rect position, string text, GUIStyle style) {
            LastLabel = text;
        }
    }
}
