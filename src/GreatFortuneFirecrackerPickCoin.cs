/*
 * Manages a clickable coin built from animated pick variants. InitPicks instantiates PickUpPrefab
 * under this object and collects the prefab's children as variants. SetPicks shows one variant at
 * a time and rebinds PickAnim to that variant's Animator. A click swaps the coin to the next value
 * from the jackpot trigger's pick map. Clicks count only after Ready, and UnReady or any SetPicks
 * call blocks them again, so Ready must be called after each swap.
 */
using UnityEngine;
using System.Collections;

public class GreatFortuneFirecrackerPickCoin : MonoBehaviour
{
    public void InitPicks()
    {
        ready = false;
        var go = Object.Instantiate(PickUpPrefab);
        go.transform.parent = transform;
        go.transform.localPosition = new Vector3(0, 0, 0);

        // Each child of the instantiated prefab becomes one variant, indexed in child order; every
        // id passed to SetPicks must be below this count.
        Picks = new GameObject[go.transform.childCount];

        for (var i = 0; i < go.transform.childCount; i++)
            Picks[i] = go.transform.GetChild(i).gameObject;

        SetPicks(0);
        // Only the container is deactivated; its children stay in Picks and are switched on one at
        // a time by SetPicks.
        go.SetActive(false);
    }

    public void UnReady()
    {
        ready = false;
    }

    public void ShowPicks()
    {
        PickAnim.Play("Idle");
        Extension.SetActive(transform.GetChild(0), true);
        SetPicks(0);
    }
    public void ResetAll()
    {
        StartCoroutine(OutCoins());
    }

    IEnumerator OutCoins()
    {
        PickAnim.Play("Out");
        // Gives the Out animation 0.42 seconds before the first child is hidden and variant 0 is
        // restored.
        yield return new WaitForSeconds(0.42f);
        Extension.SetActive(transform.GetChild(0), false);
        SetPicks(0);
    }

    public void SetPicks(int id)
    {
        ready = false;
        // Hides the previous variant before switching, so only one variant is active at a time.
        Picks[m_CurrentID].SetActive(false);
            m_CurrentID = id;
        Picks[m_CurrentID].SetActive(true);
        PickAnim = Picks[m_CurrentID].GetComponent<Animator>();
        PickAnim.Play("Idle");
    }

    public void HitPicks(int target)
    {
        if(m_CurrentID == target)
        {
            PickAnim.Play("Hit");
        }
    }

    public void Ready()
    {
        ready = true;
    }

    private void OnMouseDown()
    {
        if (ready)
        {
            SetPicks(Singleton<GreatFortuneFirecrackerJackpotTrigger>.Get.NextPickMap());
        }
    }

    [SerializeField]
    Animator PickAnim;

    [SerializeField]
    GameObject[] Picks;

    [SerializeField]
    GameObject PickUpPrefab;

    [SerializeField]
    int m_CurrentID;

    bool ready = true;
}
