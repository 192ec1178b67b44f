/*
 * Controls the free spin visuals. It shows a bonus popup chosen by the awarded spin count, holds
 * it until EnterClicked is set, marks wild columns and shows the effects on their reels, and
 * displays the total free spin winnings. The wild array and the popup both read the slot manager's
 * current spin result.
 */
using UnityEngine;
using System.Collections;

public class GoldenTreeFreespinManager : Singleton<GoldenTreeFreespinManager>
{
		[SerializeField] private GameObject BonusIntroObject;
		[SerializeField] private GameObject BonusReelEffects;
		[SerializeField] private GameObject[] WildReelEffects;
		[SerializeField] private GameObject[] BonusPopups;
		[SerializeField] private Animator BonusPopupsAnim;
		[SerializeField] private GameObject ResultPopup;
		[SerializeField] private TMPro.TextMeshPro ResultText;
		[SerializeField] private GameObject SpinEffect;
		

		/// <summary>
		/// One entry per reel column; a positive value means the column is wild-stacked.
		/// </summary>
		public int[] BonusWildArray		=	new int[5];

		void Start()
		{
			DeactiveAllPartialReelEffects();
			DeactivePopups();

			BonusIntroObject.SetActive(false);
		}

		public void SpinStart()
		{
			StartCoroutine(StartSpin());
		}

		private IEnumerator StartSpin()
		{
			SpinEffect.SetActive(true);
			yield return new WaitForSeconds(2f);
			SpinEffect.SetActive(false);
		}


		public void ClearWildArray()
		{
			for(int i=0; i<BonusWildArray.Length; i++)
				BonusWildArray[i] = 0;
		}
		/// <summary>
		/// A positive value also shows the stack on the slot machine. ClearWildArray does not hide
		/// it again.
		/// </summary>
		public void SetWildArray(int col,int value)
		{
			BonusWildArray[col] = value;
			if(value > 0)
			{
				((GoldenTreeSlotMachine)Singleton<BaseSlotMachine>.a).ShowWildStack(col,true);
			}
		}
		public bool ExistWild()
		{
			for(int i=0; i<BonusWildArray.Length; i++)
				if(BonusWildArray[i] > 0) return true;

			return false;
		}

		void DeactiveAllPartialReelEffects()
		{
			for(int i=0; i<WildReelEffects.Length; i++)
			{
				WildReelEffects[i].SetActive(false);
			}
		}
		/// <summary>
		/// Effects exist only for inner columns: column c uses WildReelEffects[c-1]. Column 0 and
		/// the last column are skipped.
		/// </summary>
		public void DeactiveWildReelEffects(int index)
		{
			if(index >0 && index != BonusWildArray.Length-1)
			WildReelEffects[index-1].SetActive(false);
		}
		public void ShowWildReelEffects()
		{
			for(int i=0; i<WildReelEffects.Length; i++)
			{
				// Effect i belongs to column i+1, matching the offset used in
				// DeactiveWildReelEffects.
				if(BonusWildArray[i+1] > 0)
				{
					WildReelEffects[i].SetActive(true);
				}
			}
		}
		
		private void DeactivePopups()
		{
			for(int i=0; i<WildReelEffects.Length; i++)
			{
				BonusPopups[i].SetActive(false);
			}
		}
		/// <summary>
		/// Maps the awarded spin count to a popup index: 8 gives 0, 15 gives 1 and 25 gives 2. Any
		/// other count also uses popup 0.
		/// </summary>
		private int FreeCount()
		{
			switch(BaseSlotManager.a.SpinResult.FreeSpin)
			{
				case 8:		return 0;
				case 15:		return 1;
				case 25: return 2;
				
				default: return 0;
			}
		}
		public void BonusPopupShow()
		{
			StartCoroutine(DoPopupShow());
		}
		/// <summary>
		/// After at least freePopupTime, the popup waits for EnterClicked. It then swaps the loop
		/// sound for the pick sound, plays Close and hides the same popup.
		/// </summary>
		IEnumerator DoPopupShow()
		{
			BonusPopupsAnim = BonusPopups[FreeCount()].GetComponent<Animator>();
			BonusPopups[FreeCount()].SetActive(true);
			GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.a).SOUND_BONUSPOPUP_IN, true);
			yield return new WaitForSeconds(((GoldenTreeSlotManager)BaseSlotManager.a).freePopupTime);

			yield return new WaitUntil( () => ((GoldenTreeSlotManager)BaseSlotManager.a).EnterClicked );

			Sound.Stop(((GoldenTreeSlotManager)BaseSlotManager.a).SOUND_BONUSPOPUP_IN);
			GameManager.SoundPlay(((GoldenTreeSlotManager)BaseSlotManager.a).SOUND_BONUSPOPUP_PICK);

			yield return new WaitForSeconds(((GoldenTreeSlotManager)BaseSlotManager.a).freePopupCloseStartDelayTime);

			BonusPopupsAnim.Play("Close");
			yield return new WaitForSeconds(((GoldenTreeSlotManager)BaseSlotManager.a).freePopupCloseTime);
			BonusPopups[FreeCount()].SetActive(false);
		}

		public void ShowIntro(bool show)
		{
			BonusIntroObject.SetActive(show);
		}
		public void ShowReelEffect(bool show)
		{
			BonusReelEffects.SetActive(show);
		}
		public void ShowResult()
		{
			// Shows grouped digits, so 1234567 becomes "1,234,567" in cultures that use a comma; 0
			// shows as "0".
			ResultText.text = string.Format("{0:##,##0}", BaseSlotManager.a.GetFreeWins());
			StartCoroutine(DoShowResult());
		}
		private IEnumerator DoShowResult()
		{
			ResultPopup.SetActive(true);
			yield return new WaitForSeconds(5f);
			ResultPopup.SetActive(false);
		}
}
