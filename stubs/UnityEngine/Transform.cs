// Stand-in for the engine's Transform and RectTransform (not the real library), written from the
// scripts that call them: a parent/child hierarchy with local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Only the self-space form of Rotate is defined here, whereas Unity also has overloads that
    /// take a Space or an axis and angle.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => parentTransform;
        internal Transform Root => parentTransform == null ? this : parentTransform.Root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position {
            get => parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.ToLocal(value);
        }

        public Quaternion rotation {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// Unity exposes lossyScale publicly as a read-only property, but this stub keeps it
        /// internal and computes it only as the per-axis product of the local scales.
        /// </summary>
        internal Vector3 lossyScale => parentTransform == null ? localScale : Mul(parentTransform.lossyScale, localScale);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays) {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                localScale = parent == null ? scale : Div(scale, parent.lossyScale);
            }
            Engine.Sync(gameObject);
        }

        Vector3 ToWorld(Vector3 p) {
            Vector3 q = localPosition + localRotation * Mul(localScale, p);
            return parentTransform == null ? q : parentTransform.ToWorld(q);
        }

        Vector3 ToLocal(Vector3 world) {
            Vector3 q = parentTransform == null ? world : parentTransform.ToLocal(world);
            return Div(Quaternion.Inverse(localRotation) * (q - localPosition), localScale);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
    }

    // The transform of UI objects; anchoredPosition is taken as the local x, y.
    public class RectTransform : Transform {
        public Vector2 anchoredPosition {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
