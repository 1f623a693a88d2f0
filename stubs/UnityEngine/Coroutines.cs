// Stand-in for the engine's coroutine types (not the real library), written from the scripts that
// yield them: null (next frame), WaitForSeconds (by Time.time), WaitForEndOfFrame, a WWW (until its
// request ends) and a nested IEnumerator or Coroutine (until it ends).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
        }

        // Whether the coroutine goes on in this pass (the frame's coroutine pass or its end-of-frame pass).
        internal bool Ready(bool endOfFrame) {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Engine.frame <= frame) return false;
            if (wait is WaitForSeconds) return Time.time >= until - 1e-4f;
            if (wait is Coroutine c) return c.done;
            return true;
        }

        internal void Advance() {
            if (wait is WWW www) www.Wait();
            bool more;
            try {
                more = routine.MoveNext();
            } catch (Exception e) {
                Debug.LogError(e);
                more = false;
            }
            if (!more || done) {
                done = true;
                return;
            }
            wait = routine.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds s) until = Time.time + s.seconds;
            else if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
        }
    }
}
