/*
 * Forwards EndAnimShown to the bonus slot's AnimEnd, which starts the bonus spin.
 */
using UnityEngine;

public class GoldendragonBonusAnimTrigger : MonoBehaviour {

    [SerializeField] private GoldenDragonBonusSlot m_BonusSlot;

    public void EndAnimShown() {
        m_BonusSlot.AnimEnd();
    }
}
