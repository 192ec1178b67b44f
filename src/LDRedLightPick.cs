/*
 * One clickable pick on the pick stage. A click asks LDPickModeManager for the next prize type,
 * shows that type's face and plays its sound, and the stage later turns matched faces into their
 * prize face. alreadyOpen limits each pick to one click until Clear runs, and Close sets it to
 * shut every remaining pick once a jackpot is decided. currState records which face is shown so
 * LDRedLightStage can find the picks to promote.
 */
using UnityEngine;

public class LDRedLightPick : MonoBehaviour
{
    [SerializeField]
    private GameObject pickNormal;
    [SerializeField]
    private GameObject pickNormalOn;
    [SerializeField]
    private GameObject pickMiniNrm;
    [SerializeField]
    private GameObject pickMiniPrz;
    [SerializeField]
    private GameObject pickMinorNrm;
    [SerializeField]
    private GameObject pickMinorPrz;
    [SerializeField]
    private GameObject pickMajorNrm;
    [SerializeField]
    private GameObject pickMajorPrz;
    [SerializeField]
    private GameObject pickMaxiNrm;
    [SerializeField]
    private GameObject pickMaxiPrz;
    [SerializeField]
    private GameObject pickMegaNrm;
    [SerializeField]
    private GameObject pickMegaPrz;

    /// <summary>
    /// A number from 1 to 5 is appended to this to choose the sound for MINI through MEGA.
    /// </summary>
    private const string SOUND_MINI = "004_SFX_Jackpot_Action_";

    /// <summary>
    /// Each type has a NORMAL value for a revealed pick and a PRIZE value for a pick that was part
    /// of the winning three; the stage's Prize methods look for the NORMAL values.
    /// </summary>
    public enum STATE
    {
        NORMAL,
        MINI_NORMAL,
        MINI_PRIZE,
        MINOR_NORMAL,
        MINOR_PRIZE,
        MAJOR_NORMAL,
        MAJOR_PRIZE,
        MAXI_NORMAL,
        MAXI_PRIZE,
        MEGA_NORMAL,
        MEGA_PRIZE,
    }

    private bool change;
    private float currTime;

    private STATE currState;

    private bool alreadyOpen;

    /// <summary>
    /// Resets only the flags, not the visuals; Clear does both.
    /// </summary>
    private void Start()
    {
        alreadyOpen = false;
        change = false;
        currTime = 0;
        currState = STATE.NORMAL;
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Clear()
    {
        alreadyOpen = false;
        change = false;
        currTime = 0;
        currState = STATE.NORMAL;

        pickNormal.SetActive(false);
        // After Clear, pickNormalOn is the only visual left active, and each Show...Click method
        // turns it off.
        pickNormalOn.SetActive(true);
        pickMiniNrm.SetActive(false);
        pickMiniPrz.SetActive(false);
        pickMinorNrm.SetActive(false);
        pickMinorPrz.SetActive(false);
        pickMajorNrm.SetActive(false);
        pickMajorPrz.SetActive(false);
        pickMaxiNrm.SetActive(false);
        pickMaxiPrz.SetActive(false);
        pickMegaNrm.SetActive(false);
        pickMegaPrz.SetActive(false);
    }

    /// <summary>
    /// 잭팟 꽝일 경우 픽모드 전용 클릭 비활성화
    /// </summary>
    public void Close()
    {
        alreadyOpen = true;
    }

    /// <summary>
    /// 현재 픽모드 상태 반환
    /// </summary>
    public STATE GetCurrState()
    {
        return currState;
    }

    /// <summary>
    /// MINI 미당첨 상태구현
    /// </summary>
    public void ShowMiniClick()
    {
        pickNormal.SetActive(false);
        pickNormalOn.SetActive(false);
        pickMiniNrm.SetActive(true);
        currState = STATE.MINI_NORMAL;
        GameManager.SoundPlay(SOUND_MINI + 1, false);
    }

    /// <summary>
    /// MINI 당첨 상태구현
    /// </summary>
    public void ShowMiniPrize()
    {
        // The stage calls this only for picks in MINI_NORMAL, so ShowMiniClick has already hidden
        // pickNormal.
        pickNormalOn.SetActive(false);
        pickMiniNrm.SetActive(false);
        pickMiniPrz.SetActive(true);
        currState = STATE.MINI_PRIZE;
    }

    /// <summary>
    /// MINOR 미당첨 상태구현
    /// </summary>
    public void ShowMinorClick()
    {
        pickNormal.SetActive(false);
        pickNormalOn.SetActive(false);
        pickMinorNrm.SetActive(true);
        currState = STATE.MINOR_NORMAL;
        GameManager.SoundPlay(SOUND_MINI + 2, false);
    }

    /// <summary>
    /// MINOR 당첨 상태구현
    /// </summary>
    public void ShowMinorPrize()
    {
        pickNormalOn.SetActive(false);
        pickMinorNrm.SetActive(false);
        pickMinorPrz.SetActive(true);
        currState = STATE.MINOR_PRIZE;
    }

    /// <summary>
    /// MAJOR 미당첨 상태구현
    /// </summary>
    public void ShowMajorClick()
    {
        pickNormal.SetActive(false);
        pickNormalOn.SetActive(false);
        pickMajorNrm.SetActive(true);
        currState = STATE.MAJOR_NORMAL;
        GameManager.SoundPlay(SOUND_MINI + 3, false);
    }

    /// <summary>
    /// MAJOR 당첨 상태구현
    /// </summary>
    public void ShowMajorPrize()
    {
        pickNormalOn.SetActive(false);
        pickMajorNrm.SetActive(false);
        pickMajorPrz.SetActive(true);
        currState = STATE.MAJOR_PRIZE;
    }

    /// <summary>
    /// MAXI 미당첨 상태구현
    /// </summary>
    public void ShowMaxiClick()
    {
        pickNormal.SetActive(false);
        pickNormalOn.SetActive(false);
        pickMaxiNrm.SetActive(true);
        currState = STATE.MAXI_NORMAL;
        GameManager.SoundPlay(SOUND_MINI + 4, false);
    }

    /// <summary>
    /// MAXI 당첨 상태구현
    /// </summary>
    public void ShowMaxiPrize()
    {
        pickNormalOn.SetActive(false);
        pickMaxiNrm.SetActive(false);
        pickMaxiPrz.SetActive(true);
        currState = STATE.MAXI_PRIZE;
    }

    /// <summary>
    /// MEGA 미당첨 상태구현
    /// </summary>
    public void ShowMegaClick()
    {
        pickNormal.SetActive(false);
        pickNormalOn.SetActive(false);
        pickMegaNrm.SetActive(true);
        currState = STATE.MEGA_NORMAL;
        GameManager.SoundPlay(SOUND_MINI + 5, false);
    }

    /// <summary>
    /// MEGA 당첨 상태구현
    /// </summary>
    public void ShowMegaPrize()
    {
        pickNormalOn.SetActive(false);
        pickMegaNrm.SetActive(false);
        pickMegaPrz.SetActive(true);
        currState = STATE.MEGA_PRIZE;
    }

    /// <summary>
    /// Unity calls this when the pick's collider is clicked. Clicks are ignored while the chat
    /// popup is open, or once this pick has been opened or closed.
    /// </summary>
    private void OnMouseDown()
    {

        if (this.alreadyOpen || Singleton<UIManager>.instance.IsActivePopup<UIPopup_Chat>())
            return;
        // The pick is marked open before the manager is asked, so a NONE result also uses up this
        // pick.
        this.alreadyOpen = true;

        // GetOnClick must come before NextIndex because it reads the entry at the current index.
        // On a third match it also closes every pick, so this click is the last one accepted.
        int ret = LDPickModeManager.instance.GetOnClick();
        LDPickModeManager.instance.NextIndex();

        // NONE leaves the closed face showing and plays no sound. Example: if the next entry is 3,
        // ShowMajorClick shows the MAJOR face and plays the third action sound.
        switch (ret)
        {
            case (int)LDPickModeManager.TYPE.NONE:
                break;
            case (int)LDPickModeManager.TYPE.MINI:
                ShowMiniClick();
                break;
            case (int)LDPickModeManager.TYPE.MINOR:
                ShowMinorClick();
                break;
            case (int)LDPickModeManager.TYPE.MAJOR:
                ShowMajorClick();
                break;
            case (int)LDPickModeManager.TYPE.MAXI:
                ShowMaxiClick();
                break;
            case (int)LDPickModeManager.TYPE.MEGA:
                ShowMegaClick();
                break;
        }
    }
}
