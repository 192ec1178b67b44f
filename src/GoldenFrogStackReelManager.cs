/*
 * Holds a per-column wild marker for the current spin and shows one effect object over each marked
 * column for a fixed time. The slot manager clears the markers and sets them from the spin reply.
 * Value 1 comes from ActionReel and value 2 from StackReel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoldenFrogStackReelManager : Singleton<GoldenFrogStackReelManager>
{
		[SerializeField] private GameObject StackReelEffectPrefab;
		[SerializeField] private GameObject[] StackReelEffects;
		[SerializeField] private Animator[] StackReelEffectsAnim;

		/// <summary>
		/// One entry per reel column: 0 is unmarked, and any positive value shows that column's
		/// effect.
		/// </summary>
		public int[] WildStackReel		=	new int[5];
		public float StackreelShowTimer	= 2;

		void Start()
		{
			for(int i=0; i<StackReelEffects.Length; i++)
			{
				StackReelEffects[i] = Instantiate(StackReelEffectPrefab) as GameObject;
				StackReelEffects[i].transform.parent = transform;
				// The effects are centered on column 2: with a widthInterval of 2, column 0 sits
				// at x -4 and column 4 at x 4. Their y cancels the machine's world y.
				StackReelEffects[i].transform.localPosition = new Vector3(((i-2)*Singleton<BaseSlotMachine>.a.widthInterval), -Singleton<BaseSlotMachine>.a.transform.position.y, 0);
				StackReelEffects[i].SetActive(false);
			}

		}

		public void ClearWildArray()
		{
			for(int i=0; i<WildStackReel.Length; i++)
				WildStackReel[i] = 0;
		}
		/// <summary>
		/// The column is not range-checked against the 5-entry array.
		/// </summary>
		public void SetWildArray(int col,int value)
		{
			WildStackReel[col] = value;

		}
		public bool ExistWild()
		{
			for(int i=0; i<WildStackReel.Length; i++)
				if(WildStackReel[i] > 0) return true;

			return false;
		}

		public void ShowStackReel()
		{
			StartCoroutine(DoShowStackReel());
		}
		/// <summary>
		/// Shows effects only for marked columns, but hides every effect after StackreelShowTimer
		/// seconds. StackReelEffects needs at least as many entries as WildStackReel.
		/// </summary>
		IEnumerator DoShowStackReel()
		{
			for(int i =0; i<WildStackReel.Length; i++)
			{
				if(WildStackReel[i] > 0)
				{
					StackReelEffects[i].SetActive(true);
				}
			}
			yield return new WaitForSeconds(StackreelShowTimer);
			for(int i =0; i<WildStackReel.Length; i++)
			{
				StackReelEffects[i].SetActive(false);
			}
		}

}
