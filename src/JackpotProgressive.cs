/*
 * Animates slot jackpot amounts counting up from an old server balance toward a new one, as a base
 * for display components. Init picks how many tiers to show from the jackpot type, seeds each
 * tier's start value and slope, then calls Set, SetUI and UpdateText. Each frame, Update rebuilds
 * jackpotNow from the stored start plus the slope scaled by elapsed time, and hands it to
 * DrawText. UpdateText restarts the ramp when fresh balances arrive, and subclasses fill in SetUI
 * and DrawText, which are empty here.
 */
using PRIVORA.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JackpotProgressive : MonoBehaviour
{
    public enum ProgressiveType
    {
        SINGLE,     // 싱글 잭팟
        LINKED,     // 링크 + 싱글 잭팟
        LINKSINGLE, // 링크 유저용 잭팟
        SINGLE_SINGLE,      // 서브층에 참여했지만, 로비 층에서 보여줄 경우
    }

    public SlotJackpotInfo slotjackpots;
    /// <summary>
    /// Subclasses pick the row with mJackpotType minus 3 and the column with the tier index; row 0
    /// is all empty strings.
    /// </summary>
    protected string[,] jackpotname = new string[8, 3] { { string.Empty, string.Empty, string.Empty }, { "Grand", "Major", "Minor" }, { "Mega", "Maxi", "Major" }, { "Mega", "Maxi", "Major" }, { "Mega", "Maxi", "Major" }, { "Mega", "Maxi", "Major" }, { "Grand", "Major", "Minor" }, { "Mega", "Maxi", "Major" } };
    protected float currenttime = 0;
    /// <summary>
    /// Amount each tier gains over one UPTEXT_TWEEN_TIME period; tier i maps to balance list
    /// position Length - 1 - i, so tiers count back from the end of the lists.
    /// </summary>
    protected long[] slope;
    protected int JackpotCount; // 잭팟 종류
    protected long[] jackpotOld; // 이전잭팟상금
    protected long[] jackpotNew; // 스패셜로 부터 받아온 지정된 잭팟 금액
    protected long[] jackpotNow;   // 현재 출력할 잭팟 금액
    const float UPTEXT_TWEEN_TIME = 15.0f;
    const float DOWN_TEXT_TWEEN_TIME = 1.0f;
    protected ProgressiveType type;

    public virtual void UpdateText(SlotJackpotInfo _slotjackpots)// 지정된 잭팟 금액
    {
        // Resetting the clock makes Update restart the ramp from the start values that Set writes.
        currenttime = 0; //현재시간
        slotjackpots = _slotjackpots;
        Set();
    }

    // Use this for initialization
    public virtual void Init(params object[] args_)
    {
        // Needs at least the info object and the progressive type; with fewer, nothing is set up.
        if (args_.Length < 2)
        {
            return;
        }

        slotjackpots = args_[0] as SlotJackpotInfo;
        // Types 2 and 3 give one tier, 4, 7 and 9 give two, and 5, 6 and 10 give three; any other
        // value gives zero and leaves jackpotNow and slope unallocated, which the JackpotCount
        // checks in Set and Update rely on.
        if (slotjackpots.mJackpotType == 2 || slotjackpots.mJackpotType == 3)
        {
            JackpotCount = 1;
        }
        else if (slotjackpots.mJackpotType == 4 || slotjackpots.mJackpotType == 7 || slotjackpots.mJackpotType == 9)
        {
            JackpotCount = 2;
        }
        else if (slotjackpots.mJackpotType == 5 || slotjackpots.mJackpotType == 6 || slotjackpots.mJackpotType == 10)
        {
            JackpotCount = 3;
        }
        else
        {
            JackpotCount = 0;
        }
        if (args_[1] != null)
        {
            type = (ProgressiveType)args_[1];
        }
        if (args_.Length == 3)
        {
            // A third argument of false forces SINGLE_SINGLE whatever args_[1] held.
            if (!(bool)args_[2])
            {
                type = ProgressiveType.SINGLE_SINGLE; // 스페셜 맞으면서, 서브층
            }
        }
        if (JackpotCount != 0)
        {
            // These must exist before Set runs, because it indexes them for each tier.
            jackpotNow = new long[JackpotCount];
            slope = new long[JackpotCount];
            for (int i = 0; i < JackpotCount; i++)
            {
                slope[i] = slotjackpots.JackpotBalanceList[slotjackpots.JackpotBalanceList.Length - 1 - i] - slotjackpots.OldJackpotBalanceList[slotjackpots.OldJackpotBalanceList.Length - 1 - i];
                jackpotNow[i] = slotjackpots.OldJackpotBalanceList[slotjackpots.OldJackpotBalanceList.Length - 1 - i];
            }
        }

        // Set runs before SetUI, then again through UpdateText with currenttime reset.
        Set();
        SetUI();

        UpdateText(slotjackpots);
    }

    protected virtual void Update()
    {
        currenttime += Time.deltaTime;
        if (JackpotCount > 0 && jackpotOld.Length != 0 && jackpotNew.Length != 0 && jackpotNow.Length != 0)
        {
            // Example: start 1000 and slope 600 show 1300 at 7.5 s and 1600 at 15 s; nothing
            // clamps the value, so it keeps climbing at that rate until the next UpdateText.
            for (int i = 0; i < JackpotCount; i++)
            {
                // 지난 상금 = 올드 잭팟 밸류 + (총 슬로프 * 현재 시간) / * 15초. 그리고 밑에서 DrawText 해줌.
                // 최근 잭팟 업데이트된 레벨중 마지막 3(최대 3개) 개만 잭팟종류만큼 나옴 
                jackpotNow[i] = jackpotOld[jackpotOld.Length - 1 - i] + (long)((double)slope[i] * (double)currenttime / UPTEXT_TWEEN_TIME);
            }
            DrawText();
        }
    }

    protected virtual void Set()
    {
        // These are the info object's own arrays, so the writes below change
        // slotjackpots.OldJackpotBalanceList itself.
        jackpotOld = slotjackpots.OldJackpotBalanceList;
        jackpotNew = slotjackpots.JackpotBalanceList;
        for (int i = 0; i < JackpotCount; i++)
        {
            // When the shown value is already above the new target, the start becomes the target
            // minus the previous slope, so the display drops back and climbs to the target again;
            // shown 1700, target 1600 and slope 600 give a start of 1000.
            if (jackpotNow[i] > jackpotNew[jackpotNew.Length - 1 - i])
            {
                jackpotOld[jackpotOld.Length - 1 - i] = jackpotNew[jackpotNew.Length - 1 - i] - slope[i];
            }
            else
            {
                // Otherwise the ramp continues from the value on screen: shown 1200 and target
                // 1500 give slope 300 and start 1200, with no visible jump.
                slope[i] = jackpotNew[jackpotNew.Length - 1 - i] - jackpotNow[i];
                jackpotOld[jackpotOld.Length - 1 - i] = jackpotNow[i];
            }
        }
    }

    // 잭팟 텍스트
    protected virtual void DrawText()
    {

    }

    // 잭팟 텍스트 UI 세팅
    protected virtual void SetUI()
    {

    }
}
