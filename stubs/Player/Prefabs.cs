// Stand-in of the prefabs the jobs need that are not shipped: what each holds, as the Inspector set it,
// filled into its blank placeholder (StandIn.RegisterPrefab, keyed by the prefab's file name).
using UnityEngine;

namespace Player
{
    public static class Prefabs
    {
        public static void Register()
        {
            // ---- h14: jobs 17-26
            StandIn.RegisterPrefab("SpecialBonus", go => SetField(go.GetComponent<SpecialBonus>(), "_specialbtnImg", new Sprite[2]));
            // ---- end h14
            // ---- h13: jobs 8-16
            StandIn.RegisterPrefab("UIPopup_Piggybank", go => go.GetComponent<UIPopup_Piggybank>().Piggy = new Sprite[2]);
            // ---- end h13
        }

        // h14: an Inspector value of a private [SerializeField] field
        static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }
    }
}
