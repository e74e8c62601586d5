using UnityEngine;

namespace AlnoLor {

    /// <summary>
    /// Manager of the AlnoLorObjPollData pools: pooled objects wait under its own object.
    /// </summary>
    public class AlnoLorObjPool : MonoSingleton<AlnoLorObjPool> {
        public GameObject poolParent { get { return gameObject; } }
    }
}
