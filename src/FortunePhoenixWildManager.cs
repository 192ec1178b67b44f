/*
 * Shows expanded wild overlays per reel. ExpandWild walks a map indexed by reel, and for each
 * positive entry it creates or reuses an overlay at that reel's row-2 symbol position and tells
 * the slot machine to show it. Overlays are created once and kept; HideWild deactivates them and
 * PrizeWild plays their hit animation.
 */
using UnityEngine;

public class FortunePhoenixWildManager : Singleton<FortunePhoenixWildManager> {

    [SerializeField] private GameObject ExpandWildPrefab;
    [SerializeField] private GameObject[] ExpandedWilds;
    [SerializeField] private Animator[] WildAnim;

    public void ExpandWild(int[] map) {
        for (int i = 0; i < map.Length; i++) {
            if (map[i] > 0) {
                GenWild(i);
                ((FortunePhoenixSlotMachine)Singleton<BaseSlotMachine>.inst).ShowExpWIld(i);
            }
        }
    }

    private void GenWild(int pos) {
        if (ExpandedWilds[pos] == null) {
            // The overlay is offset by -10 on z and parented to this manager. ExpandedWilds and
            // WildAnim must be at least as long as the map.
            ExpandedWilds[pos] = Instantiate(ExpandWildPrefab, Singleton<BaseSlotMachine>.inst.GetSymbolPosition(pos,2) + Vector3.forward * -10, Quaternion.Euler(0,0,0), transform);
            WildAnim[pos] = ExpandedWilds[pos].GetComponent<Animator>();
        }
        ExpandedWilds[pos].SetActive(true);
        WildAnim[pos].Play("Show");
    }

    public void HideWild() {
        for (int i = 0; i < ExpandedWilds.Length; i++) {
            if(ExpandedWilds[i] != null) ExpandedWilds[i].SetActive(false);
        }
    }

    public void PrizeWild(int pos) {
        if (ExpandedWilds[pos] == null) return;
        WildAnim[pos].Play("Hit");
    }
}
