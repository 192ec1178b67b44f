/*
 * One clickable cake in the pick game. While armed, a click gets the next pot from the jackpot
 * manager, shows that pot's sprites and disarms the cake, so each cake is picked once. HitPicks
 * and PickOut then play hit or exit animations depending on whether this cake revealed the winning
 * pot.
 */
using UnityEngine;

public class FortuneLanternFestivalJackpotPicks : MonoBehaviour
{
	[SerializeField] private SpriteRenderer MyOutline;
	[SerializeField] private SpriteRenderer MyOutline_2;
	[SerializeField] private SpriteRenderer MyTextNormal;
	[SerializeField] private SpriteRenderer MyTextNormal_2;
	[SerializeField] private SpriteRenderer MyTextHighlight;
	[SerializeField] private Animator PickAnim;
	[SerializeField] public PickCakes[] m_JackpotCakes;
	/// <summary>
	/// Holds the picked pot plus one. -1, set each time the object is enabled, means it has not
	/// been picked yet.
	/// </summary>
	[SerializeField] private int m_CurrentID = -1;
	bool ready = false;

	[System.Serializable]
	public struct PickCakes
	{
		public string jackpotName;
		public Sprite OutLine;
		public Sprite TextNormal;
		public Sprite TextHighlight;
	}

	public void OnEnable()
	{
		m_CurrentID = -1;
	}

	public void Ready()
	{
		ready = true;
	}

	public void UnReady()
	{
		ready = false;
	}

	public void SetPicks(int id)
	{
		// For example, pot 0 is stored as 1 and compared against target + 1 in HitPicks and
		// PickOut.
		m_CurrentID = id+1;
		ready = false;
		MyOutline.sprite = m_JackpotCakes[id].OutLine;
		MyOutline_2.sprite = m_JackpotCakes[id].OutLine;
		MyTextNormal.sprite = m_JackpotCakes[id].TextNormal;
		MyTextNormal_2.sprite = m_JackpotCakes[id].TextNormal;
		MyTextHighlight.sprite = m_JackpotCakes[id].TextHighlight;
		PickAnim.Play("Pick");
	}

	public void HitPicks(int target)
	{
		if (m_CurrentID == target+1)
		{
			PickAnim.Play("Hit");
		}
	}

	/// <summary>
	/// Unity calls this on a mouse press over the object's collider. Only cakes armed by Ready
	/// respond.
	/// </summary>
	void OnMouseDown()
	{
		if(ready == true)
		{
			SetPicks((FortuneLanternFestivalJackpotManager.instance as FortuneLanternFestivalJackpotManager).NowPickMap());
			GameManager.SoundPlay((FortuneLanternFestivalSlotManager.instance as FortuneLanternFestivalSlotManager).SOUND_PICKMODE_PICK);
		}
	}

	public void PickOut(int target)
	{
		// The winning cake plays "hit_out" and all others, including ones never picked, play
		// "pick_out".
		if(m_CurrentID == target+1)
		{
			PickAnim.Play("hit_out");
		}
		else
		{
			PickAnim.Play("pick_out");
		}
	}
}
