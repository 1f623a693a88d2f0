// Stand-in for the engine's GameObject (not the real library), written from the scripts that call
// it: components, tags, layers and activation through the hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, keep, prefab;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        // A Transform type among the components (RectTransform for UI objects) replaces the Transform.
        public GameObject(string name, params Type[] components) {
            this.name = name;
            Type tt = Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach(tt);
            Engine.objects.Add(this);
            foreach (Type t in components)
                if (t != tt) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => transform.Root.gameObject.prefab;

        public void SetActive(bool value) {
            if (self == value) return;
            self = value;
            Engine.Sync(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            Component c = Attach(type);
            if (c is MonoBehaviour b) {
                Engine.behaviours.Add(b);
                Engine.SyncOne(b);
            } else if (c is Collider2D col) {
                Engine.colliders.Add(col);
            }
            return c;
        }

        Component Attach(Type type) {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        /// <summary>
        /// Unity throws when the tag is not defined, but in this stub any tag with no match gives
        /// null. This stub also skips objects marked dying and objects whose root is a prefab.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (GameObject g in Engine.objects)
                if (!g.dying && g.tag == tag && g.activeInHierarchy && !g.IsPrefab) return g;
            return null;
        }
    }
}
