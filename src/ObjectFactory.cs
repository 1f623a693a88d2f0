/*
 * Hands out an object from the pool whose code matches the request. The first matching entry wins,
 * an unknown code returns null, and the static Instance is set in Awake.
 */
using UnityEngine;
using System;

public class ObjectFactory : MonoBehaviour {

	[SerializeField]
    private PoolType[] Pools;

    public static ObjectFactory Instance;

    void Awake() {
        Instance = this;
    }

    public GameObject RequestObjectFromPoolCode(string PoolCode) {
        for(int i=0;i<Pools.Length;i++) {
            if(PoolCode.Equals(Pools[i].CallCode)) {
                return Pools[i].Pool.GetObjectInPool();
            }
        }
        return null;
    }

}
	/// <summary>
	/// Pairs a string code with a pool so that the Pools array can be filled in the inspector.
	/// </summary>
	[Serializable]
	public struct PoolType {
		public string CallCode;
        public ObjectPool Pool;
	}
