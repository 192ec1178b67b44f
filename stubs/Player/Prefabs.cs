// Stand-in of the prefabs the jobs need that are not shipped: what each holds, as the Inspector set it,
// filled into its blank placeholder (StandIn.RegisterPrefab, keyed by the prefab's file name).
using UnityEngine;

namespace Player
{
    public static class Prefabs
    {
        public static void Register()
        {
        }
    }
}
