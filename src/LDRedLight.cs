/*
 * Drives the red light above the reels through its visuals: normal, an add effect, six levels and
 * a hide visual, with currObj tracking whichever of these was last switched in. AddLight starts a
 * timed step, and Update finishes it after levelUpDelay seconds by moving to the next level. When
 * LDPickModeManager's currType is MINI or higher, that level change calls HideRedLight, which
 * starts the timed handover to the pick stage and the frame. Show brings the light back in the
 * normal state once pick mode ends, and hideMode reports whether the handover is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LDRedLight : MonoBehaviour
{
    public static LDRedLight instance;
    public enum LEVEL
    {
        LV1 = 0,
        LV2,
        LV3,
        LV4,
        LV5,
        LV6,
    }

    public enum STATE
    {
        NORMAL,
        ADD,
    }

    [SerializeField]
    private GameObject normal;
    [SerializeField]
    private GameObject add;

    [SerializeField]
    private GameObject lv1;
    [SerializeField]
    private GameObject lv2;
    [SerializeField]
    private GameObject lv3;
    [SerializeField]
    private GameObject lv4;
    [SerializeField]
    private GameObject lv5;
    [SerializeField]
    private GameObject lv6;
    [SerializeField]
    private GameObject hide;

    [SerializeField]
    private float levelUpDelay;

    /// <summary>
    /// AddLight sets this and Update clears it when the add step ends; while it is false, Update
    /// does nothing.
    /// </summary>
    private bool change;
    private float currTime;

    private GameObject currObj;
    private STATE currState;
    private LEVEL currLevel;

    private bool hideMode;

    
    private void Awake()
    {
        currObj = normal;
        currState = STATE.NORMAL;
        currLevel = LEVEL.LV1;
        instance = this;
    }

    public void HideAll()
    {
        normal.SetActive(false);
        add.SetActive(false);
        lv1.SetActive(false);
        lv2.SetActive(false);
        lv3.SetActive(false);
        lv4.SetActive(false);
        lv5.SetActive(false);
        lv6.SetActive(false);
        hide.SetActive(false);
    }


    public bool isHideMode()
    {
        return hideMode;
    }


    /// <summary>
    /// 레드라이트만 숨김
    /// </summary>
    public void HideRedLightOnly(bool SoundPlay)
    {
        // Moves the light in local space up to y 7, the same height ShowRedLightOnly starts from.
        currObj.transform.DOLocalMoveY(7.0f, 0.5f);

        Singleton<BaseSlotMachine>.instance.StopSymbols();
    }

    public void ShowRedLightOnly()
    {
        Vector3 pos = currObj.transform.localPosition;
        // Starting from y 7 each time makes the light drop into place at y 2.366442 over 0.5 s.
        currObj.transform.localPosition = new Vector3(pos.x, 7.0f, pos.z);
        currObj.transform.DOLocalMoveY(2.366442f, 0.5f);
    }

    /// <summary>
    /// 픽모드 전 준비
    /// </summary>
    public void StartPickModePrepare()
    {
        hideMode = true;
    }

    /// <summary>
    /// 픽모드 종료
    /// </summary>
    public void StopPickModePrepare()
    {
        hideMode = false;
    }

    /// <summary>
    /// 픽모드로 가기 직전 레드라이트 숨김
    /// </summary>
    public void HideRedLight()
    {
        // Turning the object off and then on again forces a fresh activation, so anything that
        // starts on enable plays again; Show, AddLight and each level method use the same pattern.
        currObj.SetActive(false);
        currObj = hide;
        currObj.SetActive(false);
        currObj.SetActive(true);

        Singleton<BaseSlotMachine>.instance.StopSymbols();
        // Timeline from this call: the frame rises at 1.5 s, the stage is cleared and opened at 5
        // s, and the frame drops back at 5.5 s, while the sound coroutine plays its second cue at
        // 4 s. Invoke finds these methods by name.
        Invoke("CloseJackpotFrame", 1.5f);
        Invoke("OpenStage", 5.0f);
        Invoke("OpenJackpotFrame", 5.5f);
        StartPickModePrepare();
        StartCoroutine(SoundTriggerUp());

        //일단 스핀버튼 비활성화
        SpinButton.instance.SetState(SpinButtonState.STOP_DISABLED);

    }

    private IEnumerator SoundTriggerUp()
    {
        GameManager.SoundPlay(((LionDancingSlotManager)BaseSlotManager.instance).SOUND_TRIGGERUPENTER, false);
        yield return new WaitForSeconds(4.0f);
        GameManager.SoundPlay(((LionDancingSlotManager)BaseSlotManager.instance).SOUND_TRIGGERUP, false);
    }

    void OpenStage()
    {
        var redlight = GameObject.Find("LDRedLightStage").GetComponent<LDRedLightStage>();

        redlight.AllClear();
        redlight.OpenStage();
    }

    void CloseJackpotFrame()
    {
        var frame = GameObject.Find("s04_Reelframe_02").GetComponent<LDJackpotFrame>();
        frame.Hide();
    }

    void OpenJackpotFrame()
    {
        var frame = GameObject.Find("s04_Reelframe_02").GetComponent<LDJackpotFrame>();
        frame.Show();
    }

    void ClosePrize()
    {

    }

    public void Show()
    {
        currState = STATE.NORMAL;
        currLevel = LEVEL.LV1;

        // At teardown HideRedLightOnly raises whichever visual is current, which after pick mode
        // is hide, so hide's height is reset here before it is used again.
        hide.transform.localPosition = new Vector3(hide.transform.localPosition.x, 2.366442f, hide.transform.localPosition.z);
        hide.SetActive(false);
        currObj.SetActive(false);
        currObj = normal;
        currObj.SetActive(false);
        currObj.SetActive(true);
        // The normal visual drops from y 7.6 to 2.366442 over 1 s. Level and state go back to LV1
        // and NORMAL so the next add starts over.
        currObj.transform.localPosition = new Vector3(currObj.transform.localPosition.x, 7.6f, currObj.transform.localPosition.z);
        currObj.transform.DOLocalMoveY(2.366442f, 1.0f);
        StopPickModePrepare();
    }

    /// <summary>
    /// 레드라이트 추가
    /// </summary>
    public void AddLight()
    {
        change = true;
        currTime = 0;
        add.SetActive(false);
        add.SetActive(true);
        currState = STATE.ADD;
    }

    /// <summary>
    /// 추가 완료후 1단계로 변경
    /// </summary>
    public void Lv1()
    {
        currObj.SetActive(false);
        currObj = lv1;
        currObj.SetActive(false);
        currObj.SetActive(true);

        // A currType of MINI (1) or higher starts the pick-mode handover right after the level
        // visual appears.
        if (LDPickModeManager.instance.currType >= (int)LDPickModeManager.TYPE.MINI)
        {
            HideRedLight();
        }
    }

    /// <summary>
    /// 추가 완료후 2단계로 변경
    /// </summary>
    public void Lv2()
    {
        currObj.SetActive(false);
        currObj = lv2;
        currObj.SetActive(false);
        currObj.SetActive(true);
        if (LDPickModeManager.instance.currType >= (int)LDPickModeManager.TYPE.MINI)
        {
            HideRedLight();
        }
    }

    /// <summary>
    /// 추가 완료후 3단계로 변경
    /// </summary>
    public void Lv3()
    {
        currObj.SetActive(false);
        currObj = lv3;
        currObj.SetActive(false);
        currObj.SetActive(true);
        if (LDPickModeManager.instance.currType >= (int)LDPickModeManager.TYPE.MINI)
        {
            HideRedLight();
        }
    }

    /// <summary>
    /// 추가 완료후 4단계로 변경
    /// </summary>
    public void Lv4()
    {
        currObj.SetActive(false);
        currObj = lv4;
        currObj.SetActive(false);
        currObj.SetActive(true);
        if (LDPickModeManager.instance.currType >= (int)LDPickModeManager.TYPE.MINI)
        {
            HideRedLight();
        }
    }

    /// <summary>
    /// 추가 완료후 5단계로 변경
    /// </summary>
    public void Lv5()
    {
        currObj.SetActive(false);
        currObj = lv5;
        currObj.SetActive(false);
        currObj.SetActive(true);
        if (LDPickModeManager.instance.currType >= (int)LDPickModeManager.TYPE.MINI)
        {
            HideRedLight();
        }
    }

    /// <summary>
    /// 추가 완료후 6단계로 변경
    /// </summary>
    public void Lv6()
    {
        currObj.SetActive(false);
        currObj = lv6;
        currObj.SetActive(false);
        currObj.SetActive(true);
        if (LDPickModeManager.instance.currType >= (int)LDPickModeManager.TYPE.MINI)
        {
            HideRedLight();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (change == false)
            return;

        switch (currState)
        {
            case STATE.ADD:
                // Frame time adds up until it reaches levelUpDelay; e.g. a delay of 1.5 s at 60
                // fps takes about 90 frames.
                currTime += Time.deltaTime;

                if (currTime >= levelUpDelay)
                {
                    currTime = 0;
                    change = false;
                    // The add effect stays visible for one more second before AddLightOff hides
                    // it.
                    Invoke("AddLightOff", 1f);
                    currState = STATE.NORMAL;

                    // If the normal visual is current, the first add keeps currLevel at LV1 and
                    // shows Lv1; later adds step up one level each. Example: normal, then LV1, LV2
                    // and so on; at LV6 the step gives 6, which is above LV5 and is clamped back
                    // to LV6, so further adds repeat Lv6.
                    if (currObj != normal)
                        currLevel += 1;

                    if (currLevel > LEVEL.LV5)
                        currLevel = LEVEL.LV6;

                    switch (currLevel)
                    {
                        case LEVEL.LV1:
                            Lv1();
                            break;
                        case LEVEL.LV2:
                            Lv2();
                            break;
                        case LEVEL.LV3:
                            Lv3();
                            break;
                        case LEVEL.LV4:
                            Lv4();
                            break;
                        case LEVEL.LV5:
                            Lv5();
                            break;
                        case LEVEL.LV6:
                            Lv6();
                            break;
                    }
                }
                break;
        }
    }

    private void AddLightOff()
    {
        add.SetActive(false);
    }
}
