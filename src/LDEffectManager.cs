/*
 * Toggles a bonus-mode background overlay and tints the second background sprite dark grey while
 * it is on, then white when it stops; other code reaches it through the static instance set in
 * Awake.
 */
using UnityEngine;

public class LDEffectManager : MonoBehaviour
{
    public static LDEffectManager instance;

    [SerializeField]
    private GameObject bonusModeBG;
    
    [SerializeField]
    private SpriteRenderer backGround1;

    [SerializeField]
    private SpriteRenderer backGround2;

    private void Awake()
    {
        instance = this;
    }

    public void PlayBonusModeBG()
    {
        bonusModeBG.SetActive(true);
        backGround2.color = new Color32(84, 83, 83, 255);
    }

    public void StopBonusModeBG()
    {
        bonusModeBG.SetActive(false);
        backGround2.color = new Color32(255, 255, 255, 255);
    }
}
