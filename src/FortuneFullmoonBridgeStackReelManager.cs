/*
 * Shows a timed highlight on each reel column that is flagged as a wild stack. Start creates one
 * normal effect and one bonus effect for each slot of StackReelEffects and places them around the
 * machine's middle column. Callers fill WildStackReel through ClearWildArray or SetWildArray, and
 * can test it with ExistWild. ShowStackReel then plays the wild sound and turns on the free-spin
 * or normal effect for every column with a positive value. After StackreelShowTimer seconds it
 * stops the sound and hides every effect.
 */
using System.Collections;
using UnityEngine;

public class FortuneFullmoonBridgeStackReelManager : Singleton<FortuneFullmoonBridgeStackReelManager>
{
    [SerializeField]
    private GameObject StackReelEffectPrefab;

    [SerializeField]
    private GameObject StackReelBonusEffectPrefab;

    [SerializeField]
    private GameObject[] StackReelEffects;
    [SerializeField]
    private GameObject[] StackReelBonusEffects;

    [SerializeField]
    private Animator[] StackReelEffectsAnim;

    public int[] WildStackReel = new int[5];
    public float StackreelShowTimer = 2f;

    private void Start()
    {
        // The loop runs over StackReelEffects.Length, so StackReelBonusEffects needs at least as
        // many slots.
        for (int i = 0; i < StackReelEffects.Length; ++i)
        {
            StackReelEffects[i] = Instantiate(StackReelEffectPrefab);
            StackReelEffects[i].transform.parent = transform;
            // Index 2 sits at the centre. For example, i = 0 gives x = -2 × widthInterval and i =
            // 4 gives +2 × widthInterval. The y value is the slot machine's world y, negated.
            StackReelEffects[i].transform.localPosition = new Vector3((i - 2) * BaseSlotMachine.instance.widthInterval, -BaseSlotMachine.instance.transform.position.y, 0);
            StackReelEffects[i].SetActive(false);
           
            StackReelBonusEffects[i] = Instantiate(StackReelBonusEffectPrefab);
            StackReelBonusEffects[i].transform.parent = transform;
            StackReelBonusEffects[i].transform.localPosition = new Vector3((i - 2) * BaseSlotMachine.instance.widthInterval, 0);
            StackReelBonusEffects[i].SetActive(false);
        }
    }

    public void ClearWildArray()
    {
        for (int i = 0; i < WildStackReel.Length; i++)
            WildStackReel[i] = 0;
    }

    public void SetWildArray(int col, int value)
    {
        WildStackReel[col] = value;
    }

    public void SetWildArray(int[] value)
    {
        // This keeps the caller's array itself, not a copy, so ClearWildArray and
        // SetWildArray(col, value) write into it afterwards. Its length sets the loop bounds in
        // DoShowStackReel, which index both effect arrays.
        WildStackReel = value;
    }

    public bool ExistWild()
    {
        for (int i = 0; i < WildStackReel.Length; i++)
            if (WildStackReel[i] > 0)
                return true;
        return false;
    }

    public void ShowStackReel()
    {
        StartCoroutine(DoShowStackReel());
    }

    IEnumerator DoShowStackReel()
    {
        GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)FortuneFullmoonBridgeSlotManager.instance).SOUND_WILDSTACKREEL);

        for (int i = 0; i < WildStackReel.Length; ++i)
        {
            if (WildStackReel[i] > 0)
            {
                if (BaseSlotManager.instance.IsFreeSpinMode)
                {
                    StackReelBonusEffects[i].SetActive(true);
                }
                else
                {
                    StackReelEffects[i].SetActive(true);
                }
            }
        }
        yield return new WaitForSeconds(StackreelShowTimer);

        Sound.Stop(((FortuneFullmoonBridgeSlotManager)FortuneFullmoonBridgeSlotManager.instance).SOUND_WILDSTACKREEL);

        // Every effect is switched off here, whatever WildStackReel held, so a column cleared
        // during the wait still gets hidden.
        for (int i = 0; i < WildStackReel.Length; ++i)
        {
            StackReelEffects[i].SetActive(false);
            StackReelBonusEffects[i].SetActive(false);
        }
    }
}
