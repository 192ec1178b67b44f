/*
 * Reel symbol that shows one child object per symbol index and runs the jackpot trigger effect.
 * SetOnTrigger stores the symbol's original row and reel on the slot machine and blanks the symbol
 * with index -1. JackpotTriggerOn later picks one of nine fire paths from this symbol's column and
 * row. TriggerFire then restores the stored symbol, flies the trigger particle along that path,
 * and adds a red light. SetColRow must run first so that the path index is right.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class LionDancingSymbols : BaseSymbol
{
    [SerializeField]
    private GameObject jackpotTriggerPrefab;

    [SerializeField]
    private float jackpotMoveDuration;

    [SerializeField]
    private float jackpotSendAddLightDuration;

    private ParticleSystem jackpotTriggerParticle;

    [SerializeField]
    private FireVectorPath[] FirePath = new FireVectorPath[9];

    private int m_Col = 0;
    private int m_Row = 0;

    private void Awake()
    {
        // The particle must be the first child of the trigger prefab; it is activated but stopped
        // so it is ready to play.
        jackpotTriggerParticle = jackpotTriggerPrefab.transform.GetChild(0).GetComponent<ParticleSystem>();
        jackpotTriggerPrefab.SetActive(true);
        jackpotTriggerParticle.Stop();
    }

    public void SetColRow(int col, int row)
    {
        m_Col = col;
        m_Row = row;
    }

    void fake()
    {

    }
    /// <summary>
    /// Hides the previous symbol's object if it has one, then shows the new one; an index with no
    /// entry, such as -1, leaves all symbol objects hidden.
    /// </summary>
    public override void ChangeSymbolIndex(int symbolIndex, bool bAppear = false)
    {
        if (symbolIndex == -1)
            fake();

        if (getArrayIndex.ContainsKey(currentIndex))
        {
            TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, false);
        }

        currentIndex = symbolIndex;

        if (!getArrayIndex.ContainsKey(currentIndex))
        {
            return;
        }
        TargetSetActive(symbolInfo[getArrayIndex[currentIndex]].normalSymbol, true);
    }

    public void JackpotTriggerOn()
    {
        // Edge columns are clamped inward so col is 1 to 3, then num = (col-1)*3 + 2 - (row-1).
        // For example, column 0 row 1 gives 2, and column 4 row 3 gives 6. Rows 1 to 3 cover 0 to
        // 8, which matches the nine paths.
        int col = m_Col;
        if (col == 0)
            col += 1;
        else if (col == 4)
            col -= 1;
        int num = (((col - 1) * 3) + 2) - (m_Row - 1);

        ChangeSymbolAction(Symbol_Action.Prize);

        StartCoroutine(TriggerFire(num));
    }

    public override void SetOnTrigger(int index, int reelNum)
    {
        (BaseSlotMachine.a as LionDancingSlotMachine).m_SymbolOriginalIndex = index + 1;
        (BaseSlotMachine.a as LionDancingSlotMachine).m_SymbolOriginalReelIndex = reelNum;
        ChangeSymbolIndex(-1, true);
    }

    private int GetMySymbol(int key)
    {
        for (int i = 0; i < symbolInfo.Length; ++i)
        {
            if (symbolInfo[i].symbolIndex == key)
            {
                return i;
            }
        }

        return -1;
    }

    private void DeactiveAll()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public override void ChangeSymbolAction(Symbol_Action action)
    {
        base.ChangeSymbolAction(action);
    }

    private IEnumerator TriggerFire(int num)
    {
        yield return new WaitForSeconds(1);

        // The reel and row come from SetOnTrigger, which stored the row already offset by one.
        int tmpIndex = (Singleton<BaseSlotMachine>.a.reels[(BaseSlotMachine.a as LionDancingSlotMachine).m_SymbolOriginalReelIndex] as LionDancingReels).GetCurrentSymbolIndex((BaseSlotMachine.a as LionDancingSlotMachine).m_SymbolOriginalIndex);
        ChangeSymbolIndex(tmpIndex, true);

        jackpotTriggerPrefab.SetActive(true);
        GameManager.SoundPlay((BaseSlotManager.a as LionDancingSlotManager).SOUND_TRIGGERFIRE);

        jackpotTriggerParticle.Play();

        // The trigger starts at this symbol and follows the path as a CatmullRom curve in 3D over
        // jackpotMoveDuration.
        jackpotTriggerPrefab.transform.position = transform.position;
        jackpotTriggerPrefab.transform.DOPath(FirePath[num].Path, jackpotMoveDuration, PathType.CatmullRom, PathMode.Full3D);

        // The light is added 0.8 seconds into the flight, and the particle stops 0.2 seconds
        // later.
        yield return new WaitForSeconds(0.8f);
        LDRedLight.instance.AddLight();
        yield return new WaitForSeconds(0.2f);

        jackpotTriggerParticle.Stop();
    }
}
