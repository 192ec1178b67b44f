/*
 * A pickable coin that plays the animation for the pick result assigned when clicked. Hit then
 * plays a follow-up only on the coin that holds that result.
 */
using UnityEngine;

public class GoldenTreeCoins : MonoBehaviour
{
	private Animator m_CoinAnim;
	[SerializeField] private int m_CurrentID		=	-1;
	private bool ready								=	true;

	public void Init(GameObject prefab)
	{
		m_CurrentID = -1;
		GameObject kk = GameObject.Instantiate(prefab) as GameObject;
		kk.transform.parent = transform;
		kk.transform.localPosition = new Vector3(0,0,0);
		m_CoinAnim = kk.GetComponent<Animator>();
	}
	
	/// <summary>
	/// Deactivates the children of the first child, which after Init is the instantiated prefab.
	/// </summary>
	private void DeactiveAll()
	{
		for(int i = 0; i<transform.GetChild(0).childCount; i++)
		{
			transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
		}
	}
	public void ResetAll()
	{
		DeactiveAll();
	}
	/// <summary>
	/// The middle flag starts Idle at normalized time 1.5 instead of 0, which puts this coin out of
	/// step with the others. The coin then accepts clicks again.
	/// </summary>
	public void Ready(bool middle)
	{
		float kkk = 0;
		m_CurrentID = -1;
		if(middle) kkk = 1.5f;
		m_CoinAnim.Play("Idle",0,kkk);
		ready = true;
	}
	public void UnReady()
	{
		ready = false;
	}
	/// <summary>
	/// Clicked(2) plays animation "2" and stores id 1, so only Hit(2) later plays "2_03" on this
	/// coin.
	/// </summary>
	public void Clicked(int trigger)
	{
		ready = false;
		m_CurrentID = trigger-1;
		m_CoinAnim.Play(trigger.ToString());
	}
	public void Hit(int trigger)
	{
		if(m_CurrentID == trigger-1)
		m_CoinAnim.Play(trigger.ToString()+"_03");
	}
	/// <summary>
	/// Clicks are ignored until Ready has been called since the last pick or UnReady.
	/// </summary>
	void OnMouseDown()
	{
		if(ready)
			Clicked(Singleton<GoldenTreeJackpotTrigger>.a.NextPickMap());
	}
}
