// Stand-in for the engine's Component, Behaviour and MonoBehaviour (not the real library), written
// from the scripts that call them. The engine loop (Engine.cs) sends the message methods.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        bool on = true;

        public bool enabled {
            get => on;
            set {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b) Engine.SyncOne(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awake, onEnabled, started;
        internal Dictionary<string, Action<MonoBehaviour, object>> messages;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopAllCoroutines() => Engine.StopRoutines(this);
    }
}
