/*
 * Deactivates each direct child of this GameObject when DeactiveAll is called.
 */
using UnityEngine;

#pragma warning disable 414
public class FortuneCashDeactivator : MonoBehaviour {
	
	public void DeactiveAll()
	{
		for (int i = 0; i < transform.childCount; ++i)
			transform.GetChild (i).gameObject.SetActive (false);
	}
}
