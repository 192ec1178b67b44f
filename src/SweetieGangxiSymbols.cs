/*
 * Turns a reel symbol's overlay objects on and off to show it as selected, hit or jackpot-ready.
 * Selected first clears every child and then turns on only the overlays it needs.
 */
using UnityEngine;

public class SweetieGangxiSymbols : BaseSymbol 
{
	[SerializeField] private GameObject m_Selected;
	[SerializeField] private GameObject m_SelectedJackpot;
	[SerializeField] private GameObject m_HitYellow;
	[SerializeField] private GameObject m_HitEffect;
	[SerializeField] private GameObject m_HitFrame;

	private void DeactiveAll()
    {
        //selected
        m_SelectedJackpot.SetActive(false);

		// Every direct child is turned off, so only the overlays that Selected turns back on
		// remain visible.
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).SetActive(false);
		}
	}

    public void Selected(bool active, bool isJackpot)
	{
        DeactiveAll();

        if (isJackpot)
        {
            m_SelectedJackpot.SetActive(active);
	        m_HitYellow.SetActive(true);
        }

        m_Selected.SetActive(active);
    }

    public bool IsSelected()
    {
        return m_Selected.activeSelf;
    }

	public void Hit(bool hit, bool isJackpot = false)
	{
		m_Selected.SetActive(false);       
		m_HitYellow.SetActive(hit);
		m_HitEffect.SetActive(hit);
		m_HitFrame.SetActive(hit);

		// A jackpot keeps the yellow overlay on even when hit is false.
		if (isJackpot)
		{
			m_HitYellow.SetActive(true); //Before Jackpot Ready Effect
		}
	}

	public void SetJackpotReady(bool ready)
	{
		m_HitYellow.SetActive(ready); //Before Jackpot Ready Effect
	}
}
