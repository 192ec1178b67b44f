/*
 * Handles one clickable credit button for a symbol. A click raises the credit, cycling from 1 up
 * to the manager's MaxCredit, and reports it through NowCredit. The button also shows a hit light
 * that can switch itself off after a timed jackpot-ready period.
 */
using System.Collections;
using UnityEngine;
using TMPro;
public class SweetieGangxiSymbolCredits : MonoBehaviour 
{
	[SerializeField] private TextMeshPro m_CreditText;
	[SerializeField] private GameObject ButtonOn;
	[SerializeField] private GameObject ButtonOnLight;
	[SerializeField] private GameObject ButtonDown;
	[SerializeField] private GameObject HitEffect;
	[SerializeField] private int m_MyId;
	[SerializeField] private int m_NowCredit = 1;
	[SerializeField] private bool m_Interactable = true;
	public int m_MySymbolIndex;
	private float LightOffTimer;
	private bool nowOn;

	public int NowCredit
	{
		get { return m_NowCredit; }
		// Every assignment updates the text and reports the value to the manager under m_MyId.
		set
		{
			m_NowCredit = value;
			m_CreditText.text = m_NowCredit.ToString();
			Singleton<SweetieGangxiCreditsManager>.Instance.SetCredit(m_MyId, m_NowCredit);

		}
	}

	public void SetInteractable(bool interacts)
	{
		m_Interactable = interacts;
		if(!interacts){ DisableButton();}
		else{ ClickedButton(false);}
	}

	public bool GetInteractable()
	{
		return m_Interactable;
	}

	// Use this for initialization
	public void Start () 
	{
		m_CreditText.text = m_NowCredit.ToString();
		ClickedButton(false);

	}

	public void ClickedButton(bool down)
	{
		ButtonOn.SetActive(!down);
		ButtonOnLight.SetActive(true);
		ButtonDown.SetActive(down);
	}

	private void DisableButton()
	{
		ButtonOn.SetActive(true);
		ButtonOnLight.SetActive(false);
	}

	public void IncreaseCredit()
	{
		// For example, with MaxCredit 5, a credit of 5 gives Repeat(5, 5) = 0, so the new credit
		// is 1, and a credit of 3 becomes 4.
		NowCredit = ((int)Mathf.Repeat(NowCredit, Singleton<SweetieGangxiCreditsManager>.Instance.MaxCredit)) + 1;
	}

	public void ShowHit(bool hit)
	{
		StopAllCoroutines();
		nowOn = false;
		HitEffect.SetActive(hit);
	}

	void OnMouseDown()
	{
		if(m_Interactable)
		{
			ClickedButton(true);
			Sound.Play("Meta_se_button_1");
		}
	}

	void OnMouseUp()
	{
		// The credit rises on release, not on press, and only while the button is interactable.
		if(m_Interactable)
		{
			ClickedButton(false);
			IncreaseCredit();
		}
	}

	public void JackpotReady(bool on, float timer)
	{
		LightOffTimer = timer;
		// nowOn stops a second coroutine from starting. Later calls only reset LightOffTimer,
		// which extends the light.
		if (on && !nowOn)
		{
			nowOn = true;
			StartCoroutine(DoJackpotReady());
		}

		if (!on)
		{
			StopCoroutine(DoJackpotReady());
			// ShowHit stops all coroutines on this object and clears nowOn, which turns the light
			// off.
			ShowHit(false);
		}
	}

	private IEnumerator DoJackpotReady()
	{
		HitEffect.SetActive(true);
		while (LightOffTimer > 0)
		{
			LightOffTimer -= Time.deltaTime;
			yield return null;
		}
		HitEffect.SetActive(false);
		nowOn = false;
	}
}
