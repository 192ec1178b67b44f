using TMPro;
using UnityEngine;

/// <summary>
/// The free-spin mode's display, shown for the whole mode, and its result popup with the total won.
/// </summary>
public class LionDancingFreeSpinManager : Singleton<LionDancingFreeSpinManager>
{
    [SerializeField]
    private GameObject spinPopup;

    [SerializeField]
    private GameObject resultPopup;

    [SerializeField]
    private TextMeshPro resultText;

    /// <summary>
    /// Hiding it also takes the firecrackers off the reels.
    /// </summary>
    public void ShowSpinPopup(bool show)
    {
        spinPopup.SetActive(show);
        if (!show)
        {
            LDFireworkCrackerManager.instance.HideAll();
        }
    }

    public void ShowResultPopup(bool show)
    {
        if (show)
        {
            resultText.text = string.Format("{0:##,##0}", BaseSlotManager.a.GetFreeWins());
        }
        resultPopup.SetActive(show);
    }
}
