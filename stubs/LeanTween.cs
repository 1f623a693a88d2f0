// Stand-in for the LeanTween tween library (not the real library), written from its callers
// (FakeLoading, Main); the engine stand-in's frame loop ticks it.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack, easeOutBounce }

public class LTDescr {
    public Action onComplete;
    internal GameObject target;
    internal Action<float> apply;
    internal float from, to, time, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType ease) {
        this.ease = ease;
        return this;
    }

    // Share of the way from `from` to `to` at progress t (0..1).
    internal float Curve(float t) {
        switch (ease) {
            case LeanTweenType.easeOutBack: {
                const float s = 1.70158f;
                t -= 1;
                return t * t * ((s + 1) * t + s) + 1;
            }
            case LeanTweenType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                return t;
        }
    }
}

public static class LeanTween {
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    // Moves the world x of the object's transform from where it is now to `to` over `time` seconds.
    public static LTDescr moveX(GameObject gameObject, float to, float time) {
        Transform tr = gameObject.transform;
        return Add(gameObject, tr.position.x, to, time, v => {
            Vector3 p = tr.position;
            p.x = v;
            tr.position = p;
        });
    }

    // Moves the local y of the object's transform from where it is now to `to` over `time` seconds.
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) {
        Transform tr = gameObject.transform;
        return Add(gameObject, tr.localPosition.y, to, time, v => {
            Vector3 p = tr.localPosition;
            p.y = v;
            tr.localPosition = p;
        });
    }

    public static bool isTweening(GameObject gameObject) => tweens.Exists(d => d.target == gameObject);

    static LTDescr Add(GameObject go, float from, float to, float time, Action<float> apply) {
        LTDescr d = new LTDescr { target = go, from = from, to = to, time = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    // Once a frame: advances each tween by Time.deltaTime; a finished one is dropped, then its
    // onComplete runs. A tween whose object was destroyed just ends.
    internal static void Update() {
        foreach (LTDescr d in tweens.ToArray()) {
            if (d.target == null) {
                tweens.Remove(d);
                continue;
            }
            d.elapsed += Time.deltaTime;
            float t = d.time <= 0 ? 1 : Math.Min(d.elapsed / d.time, 1);
            d.apply(d.from + (d.to - d.from) * d.Curve(t));
            if (t >= 1) {
                tweens.Remove(d);
                d.onComplete?.Invoke();
            }
        }
    }

    internal static void Reset() => tweens.Clear();
}
