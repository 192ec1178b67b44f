/*
 * Shows a tree's charge level with animations and layered effect objects. SetLevel plays the
 * charge animations and, after 1 s, turns on the effects for the level. Apart from the two glow
 * arrays, the Set helpers only activate objects, so ResetLevel is needed to hide effects left from
 * a higher level. DoAction plays the action animations and 3.42 s later asks the jackpot manager
 * to reset tree levels.
 */
using System.Collections;
using UnityEngine;
public class GoldenTreeTree : MonoBehaviour
{
    [SerializeField]
    private Animator m_TreeAnim;

    [SerializeField]
    private Animator m_CoinAnim;

    [SerializeField]
    private int m_TreeLevel;

    [SerializeField]
    private GameObject[] TreeCoins;

    [SerializeField]
    private GameObject[] LightEffects;

    [SerializeField]
    private GameObject[] CoinsInPot;

    [SerializeField]
    private GameObject GloryEffect;

    [SerializeField]
    private GameObject[] FrontGlow;

    [SerializeField]
    private GameObject[] BackGlow;

    [SerializeField]
    private GameObject[] Sparkles;

    [SerializeField]
    private GameObject[] Energies;

    public void ResetLevel()
    {
        m_TreeLevel = 0;
        DeactiveSparkles();
        DeactiveTreeCoins();
        DeactiveLightEffects();
        DeactiveGloryEffect();
        DeactiveFrontGlow();
        DeactiveEnergies();
        DeactiveCoinsInPot();
        DeactiveBackGlow();
    }

    public void SetLevel(int level)
    {
        StartCoroutine(SetTreeLevel(level));
    }

    /// <summary>
    /// m_TreeLevel is read again after the waits, so if SetLevel is called again before they end,
    /// both coroutines apply the newer level.
    /// </summary>
    private IEnumerator SetTreeLevel(int level)
    {
        m_TreeLevel = level;
        m_TreeAnim.Play("Charge");
        yield return new WaitForSeconds(0.5f);
        m_CoinAnim.Play("Charge");
        yield return new WaitForSeconds(0.5f);
        SetTreeCoins(m_TreeLevel);
        SetLightEffects(m_TreeLevel);
        SetCoinsInPot(m_TreeLevel);
        SetGloryEffect(m_TreeLevel);
        SetFrontGlow(m_TreeLevel);
        SetBackGlow(m_TreeLevel);
        SetSparkles(m_TreeLevel);
        SetEnergies(m_TreeLevel);
    }

    public void DoAction()
    {
        m_TreeAnim.Play("Action");
        m_CoinAnim.Play("Action");
        StartCoroutine(Action());
    }

    private IEnumerator Action()
    {
        yield return new WaitForSeconds(3.42f);
        ((GoldenTreeJackpotManager)(object)Singleton<BaseJackpotManager>.a).ResetTreeLevel();
    }

    /// <summary>
    /// Activates the first level - 1 coins: level 4 turns on coins 0, 1 and 2, while level 1 or 0
    /// turns on none.
    /// </summary>
    private void SetTreeCoins(int level)
    {
        for (int i = 0; i < TreeCoins.Length; i++)
        {
            if (level - 1 > i)
            {
                TreeCoins[i].SetActive(value: true);
            }
        }
    }

    private void DeactiveTreeCoins()
    {
        for (int i = 0; i < TreeCoins.Length; i++)
        {
            TreeCoins[i].SetActive(value: false);
        }
    }

    /// <summary>
    /// Two lights come on from level 6 and three more from level 8, so the array needs at least
    /// five entries.
    /// </summary>
    private void SetLightEffects(int level)
    {
        if (level >= 6)
        {
            LightEffects[0].SetActive(value: true);
            LightEffects[1].SetActive(value: true);
        }
        if (level >= 8)
        {
            LightEffects[2].SetActive(value: true);
            LightEffects[3].SetActive(value: true);
            LightEffects[4].SetActive(value: true);
        }
    }

    private void DeactiveLightEffects()
    {
        for (int i = 0; i < LightEffects.Length; i++)
        {
            LightEffects[i].SetActive(value: false);
        }
    }

    /// <summary>
    /// One pot coin shows from level 3 and a second from level 6.
    /// </summary>
    private void SetCoinsInPot(int level)
    {
        if (level >= 3)
        {
            CoinsInPot[0].SetActive(value: true);
        }
        if (level >= 6)
        {
            CoinsInPot[1].SetActive(value: true);
        }
    }

    private void DeactiveCoinsInPot()
    {
        for (int i = 0; i < CoinsInPot.Length; i++)
        {
            CoinsInPot[i].SetActive(value: false);
        }
    }

    private void SetGloryEffect(int level)
    {
        if (level >= 5)
        {
            GloryEffect.SetActive(value: true);
        }
    }

    private void DeactiveGloryEffect()
    {
        GloryEffect.SetActive(value: false);
    }

    /// <summary>
    /// Exactly one front glow is shown, element level - 1. Level 0 is shown as level 1, and levels
    /// above 10 leave all glows off.
    /// </summary>
    private void SetFrontGlow(int level)
    {
        if (level == 0)
        {
            level++;
        }
        DeactiveFrontGlow();
        if (level > 0 && level <= 10)
        {
            FrontGlow[level - 1].SetActive(value: true);
        }
    }

    private void DeactiveFrontGlow()
    {
        for (int i = 0; i < FrontGlow.Length; i++)
        {
            FrontGlow[i].SetActive(value: false);
        }
    }

    /// <summary>
    /// Follows the same rule as SetFrontGlow for the back glow array.
    /// </summary>
    private void SetBackGlow(int level)
    {
        if (level == 0)
        {
            level++;
        }
        DeactiveBackGlow();
        if (level > 0 && level <= 10)
        {
            BackGlow[level - 1].SetActive(value: true);
        }
    }

    private void DeactiveBackGlow()
    {
        for (int i = 0; i < BackGlow.Length; i++)
        {
            BackGlow[i].SetActive(value: false);
        }
    }

    /// <summary>
    /// The first sparkle shows from level 8 and the second at 10; SetEnergies uses the same
    /// thresholds.
    /// </summary>
    private void SetSparkles(int level)
    {
        if (level >= 8)
        {
            Sparkles[0].SetActive(value: true);
        }
        if (level >= 10)
        {
            Sparkles[1].SetActive(value: true);
        }
    }

    private void DeactiveSparkles()
    {
        for (int i = 0; i < Sparkles.Length; i++)
        {
            Sparkles[i].SetActive(value: false);
        }
    }

    private void SetEnergies(int level)
    {
        if (level >= 8)
        {
            Energies[0].SetActive(value: true);
        }
        if (level >= 10)
        {
            Energies[1].SetActive(value: true);
        }
    }

    private void DeactiveEnergies()
    {
        for (int i = 0; i < Energies.Length; i++)
        {
            Energies[i].SetActive(value: false);
        }
    }
}
