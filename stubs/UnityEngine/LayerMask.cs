// Stand-in for the engine's LayerMask (not the real library), written from the scripts' calls.
namespace UnityEngine {
    // A bit mask of layers: bit n set means layer n is included.
    public struct LayerMask {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }
}
