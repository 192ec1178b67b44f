/*
 * Holds the jackpot trigger state: a per-cell TriggerBitmap from the spin, the pick order in
 * PickBitmap, and a strap level from -1 to MAXLEVEL. MoveTrigger launches fire particles from each
 * marked reel cell to every target and then raises the strap to TriggerLevel. ShowJackpot instead
 * climbs the strap one level at a time to the top, then sets TriggerMAXLevel on the jackpot
 * manager to release pick mode. During pick mode, NextPickMap replays PickBitmap in order,
 * reporting each pot to the jackpot manager. StrapAnimPlay drives both the MoveTrigger and
 * ShowJackpot paths and sets ParticleOver on the slot manager as it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GreatFortuneFirecrackerJackpotTrigger : Singleton<GreatFortuneFirecrackerJackpotTrigger>
{

    /// <summary>
    /// Index of the next PickBitmap entry to replay; Clear resets it.
    /// </summary>
    private int PickMapCount = 0;

    public int[,] TriggerBitmap = new int[3, 5];
    public int[] PickBitmap = new int[12];


    /// <summary>
    /// -1 is the empty strap; animator states are named TriggerLevel + 1, so -1 plays "0".
    /// </summary>
    public int TriggerLevel = -1;
    readonly int MAXLEVEL = 8;


    [SerializeField]
    private Animator[] StrapLevel;
    [SerializeField]
    private Animator[] ParticleLevel;

    [SerializeField]
    private GameObject[] ParticleHitEffect;
    [SerializeField]
    private Animator[] ParticleHitEffectAnim;
    [SerializeField]
    private ParticleSystem[] ParticleHitEffectParticle;
    [SerializeField]
    private GameObject ParticleIdleEffect;
    [SerializeField]
    private Animator ParticleIdleEffectAnim;

    [SerializeField]
    private Vector3 OriginPos;
    [SerializeField]
    private Transform[] TargetPos;
    [SerializeField]
    private GameObject FirePrefab;

    private bool isJackpot;
    /// <summary>
    /// True only when the latest SetTrigerLevel raised the level; StrapAnimPlay skips its hit
    /// effects otherwise.
    /// </summary>
    private bool DoParticle = true;
    public float ParticleMovePreTime = 3.5f;
    public float ParticleMoveTime = 0.8f;


    [Header("NormalAnimationTimer")]
    public float ParticleLifeTime = 1.7f;

    public float ParticleLifePreTime = 0.7f;


    [Header("JackpotAnimationTimer")]
    public float ParticleLifeJackpotTime = 1.7f;
    public float ParticleLifeJackpotPreTime = 0.7f;

    /// <summary>
    /// Working timings, copied by SwapTimer from either the normal set or the jackpot set.
    /// </summary>
    [HideInInspector]
    public float ParticleAnimTime = 1.7f;

    [HideInInspector]
    public float ParticleAnimPreTime = 0.7f;

    public void SetTrigerBitmap(int[,] bitmap)
    {
        TriggerBitmap = bitmap;
    }

    public void SetPickBitmap(int[] pick)
    {
        PickBitmap = pick;
    }


    /// <summary>
    /// Example: with TriggerLevel 4, a level of 11 is clamped to 8 and sets DoParticle; a later
    /// call with 8 leaves DoParticle false.
    /// </summary>
    public void SetTrigerLevel(int level)
    {
        if (level > MAXLEVEL)
            level = MAXLEVEL;

        DoParticle = level > TriggerLevel;
        TriggerLevel = level;

        UnityEngine.Debug.Log("slaltlqkf fpqpf ::::::::::::::: " + TriggerLevel);
    }

    public void ResetTrigerLevel()
    {

        TriggerLevel = -1;

        for (int i = 0; i < StrapLevel.Length; i++)
        {
            StrapLevel[i].Play("0");
        }

        ParticleIdleEffect.SetActive(true);
        ParticleIdleEffectAnim.Play("0");
    }


    public void Clear()
    {
        for (int i = 0; i < TriggerBitmap.GetLength(0); i++)
        {
            for (int j = 0; j < TriggerBitmap.GetLength(1); j++)
            {
                TriggerBitmap[i, j] = 0;
            }
        }

        for (int i = 0; i < PickBitmap.Length; i++)
        {
            PickBitmap[i] = 0;
        }

        PickMapCount = 0;
    }


    /// <summary>
    /// Counts marked cells; GetLength follows whatever array SetTrigerBitmap supplied.
    /// </summary>
    public int isExist()
    {
        int _count = 0;

        for (int i = 0; i < TriggerBitmap.GetLength(0); i++)
        {
            for (int j = 0; j < TriggerBitmap.GetLength(1); j++)
            {
                if (TriggerBitmap[i, j] > 0)
                {
                    _count++;
                }
            }
        }

        return _count;
    }


    /// <summary>
    /// Rows are scanned bottom to top and the row is passed as 2 - i, so with three rows, row 0
    /// becomes 2. Each marked cell spawns one particle per TargetPos, offset 7 units along
    /// Vector3.back.
    /// </summary>
    public void MoveTrigger()
    {

        for (int i = TriggerBitmap.GetLength(0) - 1; i >= 0; i--)
        {
            for (int j = 0; j < TriggerBitmap.GetLength(1); j++)
            {
                if (TriggerBitmap[i, j] > 0)
                {
                    OriginPos = ((GreatFortuneFirecrackerSlotMachine)BaseSlotMachine.a).PrizeJackpotTrigger(j, 2 - i) + Vector3.back * 7;

                    for (int k = 0; k < TargetPos.Length; k++)
                    {
                        GameObject _firePartile = Instantiate(FirePrefab, transform);
                        _firePartile.GetComponent<GreatFortuneFirecrackerBezier>().SetTarget(OriginPos, TargetPos[k].position);
                    }
                }
            }
        }

        StartCoroutine(DoMove());
    }

    /// <summary>
    /// With the default timings, the strap rises 4.3 seconds after the particles launch.
    /// </summary>
    IEnumerator DoMove()
    {
        yield return new WaitForSeconds(ParticleMovePreTime);

        yield return new WaitForSeconds(ParticleMoveTime);


        SetStapLevel(TriggerLevel);
        yield return new WaitForSeconds(ParticleLifeTime);
    }


    /// <summary>
    /// Example: PickBitmap[0] = 3 plays SOUND_PICKMODE_PICK + 4, adds a pick to pot 3 and returns
    /// 4. Each call consumes one entry, so the number of calls is bounded by PickBitmap's length.
    /// </summary>
    public int NextPickMap()
    {
        GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_PICKMODE_PICK + (PickBitmap[PickMapCount] + 1));

        ((GreatFortuneFirecrackerJackpotManager)BaseJackpotManager.a).CheckJackpot(PickBitmap[PickMapCount]);

        PickMapCount++;

        return PickBitmap[PickMapCount - 1] + 1;
    }

    /// <summary>
    /// Normal path: clears isJackpot so StrapAnimPlay uses the normal timings, the fire sound and
    /// the idle restore.
    /// </summary>
    public void SetStapLevel(int level)
    {
        isJackpot = false;
        StartCoroutine(StrapAnimPlay(level + 1));
    }


    void SwapTimer()
    {
        ParticleAnimTime = isJackpot ? ParticleLifeJackpotTime : ParticleLifeTime;
        ParticleAnimPreTime = isJackpot ? ParticleLifeJackpotPreTime : ParticleLifePreTime;
    }
    /// <summary>
    /// With DoParticle, plays the hit effects and the strap state with the suffix appended (for
    /// example "3_01"). It stops the first two child particle systems of the idle effect, hides the
    /// idle effect after ParticleAnimPreTime, and waits out the rest of ParticleAnimTime (1.0
    /// second by default). ParticleOver is set in either case.
    /// </summary>
    IEnumerator StrapAnimPlay(int level, string jackpot = "")
    {
        SwapTimer();

        for (int j = 0; j < ParticleLevel.Length; j++)
        {
            ParticleLevel[j].Play(level.ToString());
        }

        if (DoParticle)
        {
            if (!isJackpot)
            {
                GameManager.SoundPlay(((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).SOUND_TRIGGER_FIRE);
                yield return new WaitForSeconds(1.07f);
            }


            for (int j = 0; j < ParticleHitEffect.Length; j++)
            {
                ParticleHitEffect[j].SetActive(true);
                ParticleHitEffectAnim[j].Play("Hit" + jackpot, 0, 0);
            }

            ParticleIdleEffect.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
            ParticleIdleEffect.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();

            for (int j = 0; j < StrapLevel.Length; j++)
            {
                StrapLevel[j].Play(level.ToString() + jackpot);
            }


            yield return new WaitForSeconds(ParticleAnimPreTime);

            ParticleIdleEffect.SetActive(false);


            yield return new WaitForSeconds(ParticleAnimTime - ParticleAnimPreTime);
        }


        ((GreatFortuneFirecrackerSlotManager)BaseSlotManager.a).ParticleOver = true;

        // Jackpot climbs leave the idle effect hidden; ResetTrigerLevel shows it again.
        if (DoParticle && !isJackpot)
        {



            ParticleIdleEffect.SetActive(true);
            ParticleIdleEffectAnim.Play(level.ToString());


            yield return new WaitForSeconds(0.5f);
            for (int j = 0; j < ParticleHitEffect.Length; j++)
            {
                ParticleHitEffect[j].SetActive(false);
            }
        }
    }

    bool isMaxLevel()
    {
        return TriggerLevel >= MAXLEVEL;
    }

    public void ShowJackpot()
    {
        isJackpot = true;
        StartCoroutine(DoShowJackpot());
    }

    /// <summary>
    /// Example: from TriggerLevel 6, the loop plays "8_01" at level 7 and "9_01" at level 8, then
    /// the forced final step plays "10_01" before releasing pick mode. Each step is yielded, so the
    /// steps run one after another.
    /// </summary>
    IEnumerator DoShowJackpot()
    {
        yield return new WaitForSeconds(1.05f);

        ((GreatFortuneFirecrackerJackpotManager)BaseJackpotManager.a).IntroEffectShow(true, "In");

        while (!isMaxLevel())
        {

            SetTrigerLevel(TriggerLevel + 1);

            yield return StartCoroutine(StrapAnimPlay(TriggerLevel + 1, "_01"));


        }
        // Forced true so the final step shows its hit effects even when no level was climbed.
        DoParticle = true;
        yield return StartCoroutine(StrapAnimPlay(MAXLEVEL + 2, "_01"));

        ((GreatFortuneFirecrackerJackpotManager)BaseJackpotManager.a).TriggerMAXLevel = true;
        for (int i = 0; i < ParticleHitEffectParticle.Length; i++)
        {
            ParticleHitEffectParticle[i].Stop();
        }

        yield return new WaitForSeconds(1.05f);
        for (int i = 0; i < ParticleHitEffect.Length; i++)
        {
            ParticleHitEffect[i].SetActive(false);
        }

    }
}
