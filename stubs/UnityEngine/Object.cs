// Stand-in for the engine's UnityEngine.Object (not the real library), written from the scripts
// that call it: names, instance ids, Destroy, DontDestroyOnLoad and Instantiate (hierarchy clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        static int lastId;
        readonly int id = ++lastId;
        string objectName;
        internal bool dying, destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine.Destroy(obj, false);
        public static void DestroyImmediate(Object obj) => Engine.Destroy(obj, true);

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.Root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        // Clones the original's GameObject hierarchy; references into it point at the clones.
        public static Object Instantiate(Object original) {
            Component comp = original as Component;
            GameObject root = comp != null ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Engine.hold++;
            try {
                clone = CloneTree(root, map);
                clone.name = root.name + "(Clone)";
                clone.transform.localPosition = root.transform.position;
                clone.transform.localRotation = root.transform.rotation;
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            } finally {
                Engine.hold--;
            }
            Engine.Sync(clone);
            return comp != null ? (Object)map[comp] : clone;
        }

        static GameObject CloneTree(GameObject o, Dictionary<object, object> map) {
            var g = new GameObject(o.name, o.transform.GetType());
            map[o] = g;
            map[o.transform] = g.transform;
            g.tag = o.tag;
            g.layer = o.layer;
            g.self = o.self;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localRotation = o.transform.localRotation;
            g.transform.localScale = o.transform.localScale;
            foreach (Component c in o.components.ToArray())
                if (!(c is Transform) && !c.dying) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in o.transform.children.ToArray())
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo shallowCopy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Instance fields of the type and its bases, but not the engine's own bookkeeping.
        static FieldInfo[] Fields(Type t) {
            if (fieldCache.TryGetValue(t, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType) && b != typeof(Object)
                    && b != typeof(Component) && b != typeof(MonoBehaviour); b = b.BaseType)
                list.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[t] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map) {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static bool IsPlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Delegate).IsAssignableFrom(t)
            || (t.IsValueType && !IsSerializable(t));

        static bool IsSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine.Events";

        // Engine objects map to their clones (or stay); arrays, lists and serializable classes and
        // structs are copied deeply; anything else is shared.
        static object Remap(object v, Dictionary<object, object> map) {
            // Objects of classes that are neither serializable, arrays nor lists are returned as
            // they stand, so the clone and the original share them. Unity does not copy such
            // fields at all. Delegates are also handed over here, which Unity does not serialize.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (IsPlain(t)) return v;
            if (!t.IsValueType && map.TryGetValue(v, out object done)) return done;
            if (v is Array a) {
                Array copy = (Array)a.Clone();
                map[v] = copy;
                if (!IsPlain(t.GetElementType()))
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object e in (IList)v) list.Add(Remap(e, map));
                return list;
            }
            if (!IsSerializable(t)) return v;
            object c = shallowCopy.Invoke(v, null);
            if (!t.IsValueType) map[v] = c;
            CopyFields(v, c, map);
            return c;
        }
    }
}
