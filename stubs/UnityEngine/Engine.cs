// Stand-in for the engine's player loop (not the real engine), written from the scripts it runs and
// the host (example, tests) that drives it: scenes registered as builders, one frame per Step, the
// message methods found by name, deferred Destroy, coroutines, trigger messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static object pendingLoad;
        internal static string activeScene = "";
        internal static int frame, hold, busy;

        public static bool QuitRequested { get; internal set; }

        // Every live scene object, active or not, in creation order; never prefabs.
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.dying && !g.IsPrefab).ToArray();

        public static void RegisterScene(int index, string name, Action build) {
            scenes[index] = new KeyValuePair<string, Action>(name, build);
        }

        // Marks the object and its hierarchy as an asset: no messages, no physics, not found.
        public static GameObject Prefab(GameObject go) {
            go.prefab = true;
            Sync(go);
            return go;
        }

        public static void Step() {
            busy++;
            try {
                frame++;
                // Time moves by the fixed Time.deltaTime at each Step, unlike the engine, where it
                // follows the real time that has passed.
                Time.time += Time.deltaTime;
                int n = behaviours.Count;
                for (int i = 0; i < n; i++) {
                    MonoBehaviour b = behaviours[i];
                    if (!b.started && Live(b)) {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                // FixedUpdate and the physics step after it run exactly once per frame here,
                // unlike the engine, which runs them zero or more times a frame on their own fixed
                // timestep.
                Broadcast("FixedUpdate");
                Physics2D.Step();
                Broadcast("Update");
                LeanTween.Update();
                TickRoutines(false);
                Broadcast("LateUpdate");
                // OnGUI runs once per frame here, unlike the engine, which calls it once for each
                // GUI event, often several times a frame.
                Broadcast("OnGUI");
                TickRoutines(true);
                for (int i = 0; i < toDestroy.Count; i++) DestroyNow(toDestroy[i]);
                toDestroy.Clear();
            } finally {
                busy--;
            }
            if (pendingLoad != null) Load(pendingLoad);
            if (busy == 0) Compact();
        }

        public static void Run(float seconds) {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f) Step();
        }

        public static void SendPause(bool paused) => SendAll("OnApplicationPause", paused);
        public static void SendQuit() => SendAll("OnApplicationQuit", null);

        // For tests: everything goes, time and input start over, PlayerPrefs are read again.
        public static void Reset() {
            hold = busy = 0;
            busy++;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null) DestroyNow(g);
            busy--;
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            routines.Clear();
            toDestroy.Clear();
            Physics2D.pairs.Clear();
            pendingLoad = null;
            activeScene = "";
            Time.time = 0;
            frame = 0;
            Input.SetTouches();
            QuitRequested = false;
            LeanTween.Reset();
            Application.targetFrameRate = -1;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Reload();
        }

        // Outside a frame the scene loads at once, inside one at the frame's end.
        internal static void RequestLoad(object scene) {
            if (busy > 0 || hold > 0) pendingLoad = scene;
            else Load(scene);
        }

        static void Load(object key) {
            pendingLoad = null;
            var scene = scenes.FirstOrDefault(s => key is int i ? s.Key == i : s.Value.Key == (string)key);
            if (scene.Value.Value == null) {
                Debug.LogError("Scene " + key + " is not registered");
                return;
            }
            busy++;
            try {
                foreach (Object o in toDestroy) DestroyNow(o);
                toDestroy.Clear();
                foreach (GameObject g in objects.ToArray())
                    if (g.transform.parent == null && !g.keep) DestroyNow(g);
                activeScene = scene.Value.Key;
                hold++;
                try {
                    scene.Value.Value();
                } finally {
                    hold--;
                }
                foreach (MonoBehaviour b in behaviours.ToArray()) SyncOne(b);
            } finally {
                busy--;
            }
            if (busy == 0) Compact();
        }

        static void Compact() {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            routines.RemoveAll(c => c.done);
        }

        internal static bool Live(MonoBehaviour b) => b.enabled && Active(b);
        static bool Active(Component c) => !c.dying && c.gameObject.activeInHierarchy && !c.gameObject.dying && !c.gameObject.IsPrefab;

        // Brings the messages of a behaviour in line with its state: Awake once when its object is
        // first active, OnEnable/OnDisable when it goes live or stops being live.
        internal static void SyncOne(MonoBehaviour b) {
            if (hold > 0) return;
            if (!b.awake && Active(b)) {
                b.awake = true;
                Send(b, "Awake");
            }
            bool on = b.awake && Live(b);
            if (on != b.onEnabled) {
                b.onEnabled = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            if (!Active(b)) StopRoutines(b);
        }

        internal static void Sync(GameObject go) {
            if (hold > 0) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) SyncOne(b);
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void Destroy(Object obj, bool now) {
            if (obj == null) return;
            if (now) DestroyNow(obj);
            else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        // OnDisable, then OnDestroy for what was awake; the object then counts as null.
        static void DestroyNow(Object obj) {
            if (obj.dying) return;
            if (obj is Transform) return;
            var comps = new List<Component>();
            var gos = new List<GameObject>();
            if (obj is GameObject root) Collect(root, gos, comps);
            else if (obj is Component c) comps.Add(c);
            else {
                obj.dying = obj.destroyed = true;
                return;
            }
            foreach (Object o in gos) o.dying = true;
            foreach (Component c in comps) c.dying = true;
            foreach (Component c in comps)
                if (c is MonoBehaviour b) {
                    StopRoutines(b);
                    if (b.onEnabled) {
                        b.onEnabled = false;
                        Send(b, "OnDisable");
                    }
                }
            foreach (Component c in comps)
                if (c is MonoBehaviour b && b.awake) Send(b, "OnDestroy");
            foreach (Object o in gos) o.destroyed = true;
            foreach (Component c in comps) {
                c.destroyed = true;
                if (!(obj is GameObject)) c.gameObject.components.Remove(c);
            }
            if (obj is GameObject g && g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        static void Collect(GameObject g, List<GameObject> gos, List<Component> comps) {
            gos.Add(g);
            comps.AddRange(g.components);
            foreach (Transform t in g.transform.children) Collect(t.gameObject, gos, comps);
        }

        static void Broadcast(string message) {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++) {
                MonoBehaviour b = behaviours[i];
                if (b.started && Live(b)) Send(b, message);
            }
        }

        static void SendAll(string message, object arg) {
            busy++;
            try {
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (b.onEnabled && Live(b)) Send(b, message, arg);
            } finally {
                busy--;
            }
        }

        // Trigger messages go to every behaviour of an active object, as the engine does.
        internal static void SendToObject(GameObject go, string message, object arg) {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && Active(b)) Send(b, message, arg);
        }

        // The message method is looked up once per type (most derived, public or not) and kept as a
        // compiled delegate; an exception is logged and the loop goes on, as the engine does (the same
        // error again in a row is logged once, as the engine's console collapses it).
        static string lastError;

        internal static void Send(MonoBehaviour b, string message, object arg = null) {
            if (b.messages == null && !tables.TryGetValue(b.GetType(), out b.messages))
                tables[b.GetType()] = b.messages = new Dictionary<string, Action<MonoBehaviour, object>>();
            if (!b.messages.TryGetValue(message, out var call)) b.messages[message] = call = Compile(b.GetType(), message, arg != null);
            if (call == null) return;
            try {
                call(b, arg);
            } catch (Exception e) {
                if (e.ToString() != lastError) Debug.LogError(lastError = e.ToString());
            }
        }

        static readonly Dictionary<Type, Dictionary<string, Action<MonoBehaviour, object>>> tables =
            new Dictionary<Type, Dictionary<string, Action<MonoBehaviour, object>>>();

        static Action<MonoBehaviour, object> Compile(Type type, string name, bool withArg) {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= (withArg ? 1 : 0) && !x.IsGenericMethod);
                if (m == null) continue;
                var self = Expression.Parameter(typeof(MonoBehaviour));
                var arg = Expression.Parameter(typeof(object));
                ParameterInfo[] ps = m.GetParameters();
                Expression[] args = ps.Length == 0 ? new Expression[0] : new Expression[] { Expression.Convert(arg, ps[0].ParameterType) };
                Expression call = Expression.Call(Expression.Convert(self, m.DeclaringType), m, args);
                return Expression.Lambda<Action<MonoBehaviour, object>>(call, self, arg).Compile();
            }
            return null;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) {
            if (!Active(owner)) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            routines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner) {
            foreach (Coroutine c in routines)
                if (c.owner == (object)owner) c.done = true;
        }

        static void TickRoutines(bool endOfFrame) {
            int n = routines.Count;
            for (int i = 0; i < n; i++) {
                Coroutine c = routines[i];
                if (c.done) continue;
                if (!Active(c.owner)) c.done = true;
                else if (c.Ready(endOfFrame)) c.Advance();
            }
        }
    }
}
