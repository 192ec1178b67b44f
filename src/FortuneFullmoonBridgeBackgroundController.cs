/*
 * Plays the background, stack-counter and full-moon animations for a full-moon bridge slot,
 * reading counts and mode flags from the slot manager. Several coroutines end by setting a flag on
 * the slot manager or free-spin manager, such as ShowHotmodeEnd, ShowHotmodeEndEnd or
 * EndBonusAnim. These are set after fixed waits, not when an animation finishes. The stack counter
 * follows FullMoonQueueRemaingCount: it opens with an intro when the count first goes above zero,
 * replays a count animation on later updates, and closes when the count is zero.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class FortuneFullmoonBridgeBackgroundController : Singleton<FortuneFullmoonBridgeBackgroundController>
{
	public Animator BGAnim;

	public GameObject FullmoonEffect;

	public Animator FullmoonAnim;

	public GameObject FullMoonStackObject;

	public Animator FullMoonStackAnim;

	public TextMeshPro FullMoonStackText;

	public GameObject FullMoonModePopup;

	private Vector3 FullMoonStackOriginPos;

	private Vector3 FullMoonStackBonusPos;

	public GameObject FullMoonTextEffect;

	public Animator SlotMachineAnim;

	private void Start()
	{
	}

	public void SetStackText()
	{
		string text = ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SpinResult.FullMoonQueueRemaingCount.ToString();
		// A zero count blanks the text and, if the stack is showing, starts the two-second close.
		if (text == "0")
		{
			text = string.Empty;
			if (FullMoonStackObject.activeSelf)
			{
				StartCoroutine(Closestack());
			}
		}
		FullMoonStackText.text = text;
		// Intro when the stack is hidden and the count is positive. The else-if below restarts the
		// count animation from time 0 on each later update.
		if (!FullMoonStackObject.activeSelf && ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SpinResult.FullMoonQueueRemaingCount > 0)
		{
			FullMoonStackObject.SetActive(true);
			GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SOUND_FULLMOONSTACK_IN);
			if (BaseSlotManager.Instance.IsFreeSpinMode)
			{
				FullMoonStackAnim.Play("Bonus_Intro");
			}
			else
			{
				FullMoonStackAnim.Play("Normal_Intro");
			}
		}
		else if (((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SpinResult.FullMoonQueueRemaingCount > 0)
		{
			GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SOUND_FULLMOONSTACK_UPDATE);
			if (BaseSlotManager.Instance.IsFreeSpinMode)
			{
				FullMoonStackAnim.Play("Bonus_Count", 0, 0f);
			}
			else
			{
				FullMoonStackAnim.Play("Normal_Count", 0, 0f);
			}
		}
	}

	private IEnumerator Closestack()
	{
		FullMoonStackAnim.Play("Out");
		yield return new WaitForSeconds(2f);
		// The stack is hidden only after the Out animation has had 2 s.
		FullMoonStackObject.SetActive(false);
	}

	public void StackToBonus(bool bonus)
	{
		StartCoroutine(DoStackToBonus(bonus));
	}

	private IEnumerator DoStackToBonus(bool bonus)
	{
		// Entering the bonus plays Out, waits 3 s, then Bonus_Intro. Leaving plays Bonus_Out,
		// waits 1.04 s, then Normal_Intro. In both cases the sound plays only if the queue count
		// is positive.
		if (bonus)
		{
			FullMoonStackAnim.Play("Out");
			yield return new WaitForSeconds(3f);
			FullMoonStackAnim.Play("Bonus_Intro");
			if (((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SpinResult.FullMoonQueueRemaingCount > 0)
			{
				GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SOUND_FULLMOONSTACK_IN);
			}
			yield break;
		}
		FullMoonStackAnim.Play("Bonus_Out");
		yield return new WaitForSeconds(1.04f);
		FullMoonStackAnim.Play("Normal_Intro");
		if (((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SpinResult.FullMoonQueueRemaingCount > 0)
		{
			GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SOUND_FULLMOONSTACK_IN);
		}
	}

	public void DoFullmoonMode(bool isin)
	{
		if (isin)
		{
			StartCoroutine(FullmoonIn());
		}
		else
		{
			StartCoroutine(FullmoonOut());
		}
	}

	private IEnumerator FullmoonIn()
	{
		// The full-moon popup shows for 5.5 s with the free-spin manager's backdrop on. Then the
		// moon intro and looping background music start, and after 3.5 s more the text effect
		// shows and ShowHotmodeEnd is set.
		Singleton<FortuneFullmoonBridgeFreeSpinManager>.Instance.SetBKBG(true);
		FullMoonModePopup.SetActive(true);
		yield return new WaitForSeconds(5.5f);
		FullMoonModePopup.SetActive(false);
		Singleton<FortuneFullmoonBridgeFreeSpinManager>.Instance.SetBKBG(false);
		FullmoonEffect.SetActive(true);
		FullmoonAnim.Play("Intro");
		GameManager.SoundBg(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SOUND_FULLMOONSREEL_BG, true);
		yield return new WaitForSeconds(3.5f);
		FullMoonTextEffect.SetActive(true);
		((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).ShowHotmodeEnd = true;
	}

	private IEnumerator FullmoonOut()
	{
		// Hides the text, plays the moon Out, and after 2.5 s hides the moon and sets
		// ShowHotmodeEndEnd.
		FullMoonTextEffect.SetActive(false);
		FullmoonAnim.Play("Out");
		GameManager.SoundPlay(((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).SOUND_FULLMOON_END);
		yield return new WaitForSeconds(2.5f);
		FullmoonEffect.SetActive(false);
		((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).ShowHotmodeEndEnd = true;
	}

	public void RouletteIn()
	{
		if (!((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).isFullmoonMode)
		{
			BGAnim.Play("Roulette_normal_intro");
		}
		else
		{
			BGAnim.Play("Roulette_fullmoon_intro");
		}
	}

	public void RouletteOut()
	{
		if (!((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).isFullmoonMode)
		{
			BGAnim.Play("Roulette_normal_end");
		}
		else
		{
			BGAnim.Play("Roulette_fullmoon_end");
		}
	}

	public void EnterBonus()
	{
		StartCoroutine(DoEnterBonus());
	}

	private IEnumerator DoEnterBonus()
	{
		// The mode is read once at the start, so the animation branch matches the mode when the
		// bonus began.
		bool isfullmoonmode = ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).isFullmoonMode;
		((FortuneFullmoonBridgeSlotMachine)Singleton<BaseSlotMachine>.Instance).ShowFullmoonSymbols();
		SlotMachineAnim.Play("toBonus");
		FullMoonTextEffect.SetActive(false);
		BGAnim.Play("Bonus_Enter");
		if (isfullmoonmode)
		{
			FullmoonAnim.Play("Bonus");
		}
		StackToBonus(bonus: true);
		yield return new WaitForSeconds(2.5f);
		// Set after 2.5 s, while the stack coroutine begun above still has about 0.5 s to go
		// before its Bonus_Intro.
		Singleton<FortuneFullmoonBridgeFreeSpinManager>.Instance.EndBonusAnim = true;
	}

	public void EndBonus()
	{
		StartCoroutine(DoEndBonus());
	}

	private IEnumerator DoEndBonus()
	{
		bool isfullmoonmode = ((FortuneFullmoonBridgeSlotManager)BaseSlotManager.Instance).isFullmoonMode;
		SlotMachineAnim.Play("toNormal");
		if (isfullmoonmode)
		{
			BGAnim.Play("Bonus_Fullmoon_End");
			FullmoonAnim.Play("BonusOut");
		}
		else
		{
			BGAnim.Play("Bonus_Normal_End");
		}
		StackToBonus(bonus: false);
		yield return new WaitForSeconds(2.5f);
		Singleton<FortuneFullmoonBridgeFreeSpinManager>.Instance.EndBonusAnim = true;
		// The full-moon text effect comes back only in full-moon mode, after the 2.5 s wait.
		if (isfullmoonmode)
		{
			FullMoonTextEffect.SetActive(true);
		}
	}
}
