// Stand-in for the engine's script attributes (not the real library), written from the scripts
// that use them; the engine stand-in reads none of them.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute {
        public readonly float min, max;
        public RangeAttribute(float min, float max) {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.U2D {
    // Only so that the namespace exists (CannonBallBehaviour names it).
    internal class Placeholder { }
}
