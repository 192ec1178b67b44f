using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// Fortune Phoenix 잭팟결과 팝업 매니저 스크립트
/// </summary>
public class FortunePhoenixJackpotPopupManager : MonoBehaviour
{
    public Animator PopupAnim;                                  // 팝업 Animator 컴포넌트
    public TextMeshPro JackpotResult;                           // 잭팟 결과를 출력할 TextMeshPro 컴포넌트
    bool timeout = false;                                       // 타임 오버됬는지 여부 체크 변수
    bool timeoutBgm = false;                                    // 보너스 결과에 대한 BGM이 타임오버됬는지 여부 체크 변수
    public long Score;                                          // 잭팟결과 값

    private void Awake()
    {
        // Any Animator assigned in the Inspector is replaced by the one on this GameObject.
        PopupAnim = GetComponent<Animator>();                   // Awake시 컴포넌트 Get
    }

    /// <summary>
    /// 팝업 출력 함수
    /// </summary>
    /// <param name="index">잭팟종료에 따른 팝업종류 값</param>
    /// <param name="result">잭팟결과 값</param>
    public void Show(int index, long result)
    {
        Score = result;
        JackpotResult.text = string.Format("{0:##,##0}", result);   // 잭팟결과 TextMeshPro 텍스트 및 포맷 셋팅
        // The animator state name is built from the popup kind, so index 4 plays "4_Show"; a state
        // with that exact name must exist in the controller.
        string showStr = index.ToString();                          // 출력될 팝업의 애니메이션 이름 셋팅
        showStr += "_Show";
        PopupAnim.Play(showStr);                                    // 출력될 팝업의 애니메이션 실행
        timeoutBgm = false;                                         // 타임오버됬는지 여부 체크변수 초기화
        StartCoroutine(FadeBGM(0.7f, false));                       // BGM 페이드인 코루틴 실행
        // Index 4 picks the mega jackpot sound; every other index falls back to the normal jackpot
        // sound.
        if(index == 4)
            GameManager.SoundPlay(((FortunePhoenixSlotManager)BaseSlotManager.Instance).SOUND_JACKPOTRESULT_MEGA, false);    // 잭팟결과 메가잭팟인경우 출력될 사운드 재생
        else
            GameManager.SoundPlay(((FortunePhoenixSlotManager)BaseSlotManager.Instance).SOUND_JACKPOTRESULT, false);         // 잭팟결과 일반잭팟인경우 출력될 사운드 재생
    }

    /// <summary>
    /// 잭팟결과 Jump 함수
    /// </summary>
    /// <param name="timer">Jump 할 시간 제한</param>
    public void Flush(float timer)
    {
        GameObject _jackpotResult = JackpotResult.gameObject;                       // 잭팟결과 TextMeshPro의 GameObject Get
        // The displayed value counts from Score down to 0 over timer seconds.
        Tween _tween = new TweenTextMeshPro(Score, 0, timer);                       // 잭팟결과 TextMeshPro의 TweenTextMeshPro 생성
        _jackpotResult.AddTween(_tween);                                            // 잭팟결과 TextMeshPro의 Tween 실행
        StartCoroutine(SoundTweenDown(timer));                                      // 잭팟결과 Jump사운드 재생 및 타이머만큼 기다리는 코루틴 실행 
    }

    /// <summary>
    /// 잭팟결과 스킵함수
    /// </summary>
    public void Skip()
    {
        GameObject _jackpotResult = JackpotResult.gameObject;                       // 잭팟결과 TextMeshPro의 GameObject Get
        _jackpotResult.FlushTween();                                                // 잭팟결과 TextMeshPro의 Tween 완료처리
        // timeoutBgm is true only while the count-down is running and the last-half-second fade
        // has not yet started, so a skip fades the music and stops the count-down sound at most
        // once.
        if(timeoutBgm)                                                              // timeoutBgm이 true와 같을때
        {
            Sound.Stop(((FortunePhoenixSlotManager)BaseSlotManager.Instance).SOUND_JACKPOTRESULT_TWEENDOWN);    // 잭팟결과 Jump사운드 정지 
            StartCoroutine(FadeBGM(0.5f, true));                                    // BGM 페이드인 코루틴 실행
            timeoutBgm = false;                                                     // timeoutBgm 초기화
        }
    }

    /// <summary>
    /// 팝업 닫는 함수
    /// </summary>
    /// <param name="index">잭팟종료에 따른 팝업종류 값</param>
    public void Close(int index)
    {
        // The state name must match "<index>_Close" in the animator, mirroring Show.
        string closeStr = index.ToString();                 // 닫을 팝업의 애니메이션 이름 셋팅
        closeStr += "_Close";
        PopupAnim.Play(closeStr);                           // 닫을 팝업의 애니메이션 실행
    }

    /// <summary>
    /// 잭팟결과 Jump 사운드 재생 및 타이머만큼 기다라는 코루틴 함수
    /// </summary>
    /// <param name="timer">기둘시간 타이머</param>
    IEnumerator SoundTweenDown(float timer)
    {
        timeout = true;                                                                                 // 타임 오버됬는지 여부 체크 변수
        timeoutBgm = true;                                                                              // 보너스 결과에 대한 BGM이 타임오버됬는지 여부 체크 변수
        GameManager.SoundBg(((FortunePhoenixSlotManager)BaseSlotManager.Instance).SOUND_JACKPOTRESULT_BGM, true);          // BGM 출력
        GameManager.SoundPlay(((FortunePhoenixSlotManager)BaseSlotManager.Instance).SOUND_JACKPOTRESULT_TWEENDOWN, true);  // 잭팟결과 Jump 사운드 출력
        // Clearing timeout elsewhere ends the wait early, but the count-down sound is still
        // stopped after the loop.
        while (timer > 0 && timeout)                                                                    // 기둘시간 타이머가 0보다 크고 타임오버체크 여부가 true일때 한 프레임씩 실행
        {
            // The closing fade starts once, when less than half a second remains; clearing
            // timeoutBgm stops it from starting again on later frames.
            if(timer < 0.5f && timeoutBgm)                                                              // 기다릴시간까지 0.5초 남고 보너스 결과에 대한 BGM이 타임오버됬는지 여부가 true일 때 한 프레임씩 실행
            {
                timeoutBgm = false;                                                                     // 보너스 결과에 대한 BGM이 타임오버됬는지 여부 초기화
                StartCoroutine(FadeBGM(1f, true));                                                      // BGM 페이드인 코루틴 실행
            }
            timer -= Time.deltaTime;                                                                    // 남은시간 타이머 값 빼기
            yield return null;                                                                          // 한 프레임 대기
        }
        timeout = false;                                                                                // 타임오버인지 체크하는 변수 false 처리
        Sound.Stop(((FortunePhoenixSlotManager)BaseSlotManager.Instance).SOUND_JACKPOTRESULT_TWEENDOWN);            // 잭팟결과 Jump사운드 정지
    }
    /// <summary>
    /// BGM 페이드인 코루틴 함수
    /// </summary>
    /// <param name="fadeouttime">남은시간 타이머</param>
    /// <param name="bonusreelBG">슬롯배경에 대한 BGM 출력 여부</param>
    /// <returns></returns>
    IEnumerator FadeBGM(float fadeouttime, bool bonusreelBG)
    {
        float volume = 1f;                                                                                          // 볼륨값 셋팅
        // The fade stops early once the game leaves the SLOT state or timeoutBgm is set, so volume
        // can be left anywhere between 1 and 0.
        while (volume > 0f && (GameManager.instance.CurrentState == GameManager.GameState.SLOT && !timeoutBgm))     // 볼륨값이 0보다 크고 게임state가 슬롯머신이고 보너스 결과에 대한 BGM이 타임오버됬는지 여부가 false일때 한 프레임씩 실행
        {
            // Volume drops linearly, reaching zero after fadeouttime seconds; with 0.7 at 60 fps
            // it falls about 0.024 per frame.
            volume -= (Time.deltaTime / fadeouttime);                                                               // 볼륨값 계산
            Sound.ChangeVolume(volume);                                                                      // 볼륨값 대입
            yield return null;                                                                                      // 한 프레임 대기
        }
        // The slot background music is only restarted when bonusreelBG is true, even if the fade
        // loop ended early.
        if (bonusreelBG)                                                                                            // 슬롯배경에 대한 BGM 출력 여부가 true일때
            GameManager.SoundBg(BaseSlotMachine.Instance.SOUND_BONUSREEL_BG, true);                                 // BGM 출력
    }
}
