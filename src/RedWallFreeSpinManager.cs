/*
 * Shows the free-spin intro animation and a win board whose amount text moves down as the fitted
 * text shrinks, keeping the text centred.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RedWallFreeSpinManager : Singleton<RedWallFreeSpinManager>
{
    [SerializeField]
    private GameObject freeSpinMainAni;
    [SerializeField]
    private GameObject freeSpinWinBoard;
    [SerializeField]
    private TextMeshFitter freeSpinWinText;
    [SerializeField]
    private long freeSpinWin = 0L;

    [SerializeField]
    private Vector3 MaxYPos;
    [SerializeField]
    private Vector3 minYPos;

    protected override void Awake()
    {
        base.Awake();

        MaxYPos = freeSpinWinText.transform.localPosition;
        // The lowest text position is 0.44 units below its position in the scene.
        minYPos = new Vector3(MaxYPos.x, MaxYPos.y - 0.44f, MaxYPos.z);
    }

    public void PlayBonusModeMain()
    {
        Sound.PauseBg();
        GameManager.SoundPlay("002_FX_Bonus_02_1", false);
        freeSpinMainAni.SetActive(true);
    }

    public void StopBonusModeAni()
    {
        freeSpinMainAni.SetActive(false);
    }

    public void BonusModeWinAmountOn()
    {
        freeSpinWinBoard.SetActive(true);
        // Groups thousands with no decimals, so 1234567 shows as 1,234,567.
        freeSpinWinText.text = string.Format("{0:##,##0}", BaseSlotManager.a.GetFreeWins());
        freeSpinWinText.transform.localPosition = SetYCenter();
    }
    public void BonusModeWinAmountOff()
    {
        freeSpinWinText.text = string.Format("{0:##,##0}", 0);
        freeSpinWinBoard.SetActive(false);
    }

    

    Vector3 SetYCenter()
    {
        
        // t is 0 at the largest text size and 1 at the smallest, so a size halfway between them
        // puts the text 0.22 below its scene position.
        return Vector3.Lerp(MaxYPos, minYPos, 1f - ((freeSpinWinText.CurrentSize - freeSpinWinText.minSize) / (freeSpinWinText.maxSize - freeSpinWinText.minSize)));
    }
}
