/*
 * One overlay symbol on the respin grid. It stores its reel, row, jackpot type, gap and ratio,
 * shows the ratio in two text fields, and picks Animator states by name from a jackpot prefix plus
 * an AnimActionType name. The manager creates it, calls InitOverLay or InitOverLayLock to place it
 * and Gather to slide it home. It also uses the SetRatio methods to update it and PayWin to read
 * the ratio when paying.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

public class FortunePhoenixOverlaySymbols : MonoBehaviour
{
    /// <summary>
    /// One background per row; BGShow toggles the entry indexed by Sym.
    /// </summary>
    [SerializeField]
    public GameObject[] BGs;
    public Animator SymbolAnim;

    /// <summary>
    /// Position captured at init before any gap shift; Gather moves back to its X.
    /// </summary>
    public Vector3 OriginalPos;

    public int Reel, Sym;

    public int JackpotType = 0;

    public int Gap;

    /// <summary>
    /// Types 1 to 4 give the state-name prefix; any other type gives an empty prefix, so unprefixed
    /// state names are played.
    /// </summary>
    string GetJackpotID()
    {
        switch (JackpotType)
        {
            case 1:
                return "J_1_";
            case 2:
                return "J_2_";
            case 3:
                return "J_3_";
            case 4:
                return "J_4_";
        }

        return string.Empty;
    }

    public enum AnimActionType
    {
        STATIC,
        Idle,
        Action,
        Ratio,
        Refresh,
        Hit,
        Pay
    }

    public TMPro.TextMeshPro ratioText;
    public TMPro.TextMeshPro ratioTextNormal;

    public int Ratio;
    public void SetRatio(int ratio)
    {
        Ratio = ratio;
        ratioText.text = Ratio.ToString();
        ratioTextNormal.text = Ratio.ToString();
    }
    public void SetRatio(int ratio, bool newlink)
    {
        Ratio = ratio;
        ratioText.text = Ratio.ToString();
        ratioTextNormal.text = Ratio.ToString();

        ShowRefreshRatio(newlink);
    }
    public void WhatJackpotSymbol(int jackpot)
    {
        JackpotType = jackpot;

        GameManager.SoundPlay((BaseSlotManager.instance as FortunePhoenixSlotManager).SOUND_LINEJACKPOT);
        AnimationPlay(AnimActionType.Action);
    }
    public void ShowRefreshRatio(bool newlink)
    {
        GameManager.SoundPlay((BaseSlotManager.instance as FortunePhoenixSlotManager).SOUND_LINEREFRESH);

        AnimationPlay(newlink ? AnimActionType.Ratio : AnimActionType.Refresh);

        BGShow(true);
    }
    public void SetFullRatio(int ratio)
    {
        Ratio = ratio;
        ratioText.text = Ratio.ToString();
        ratioTextNormal.text = Ratio.ToString();

        ShowFullRefreshRatio();
    }
    public void ShowFullRefreshRatio()
    {
        AnimationPlay(AnimActionType.Hit);

        BGShow(true);
    }
    public void SetGap(int gap)
    {
        Gap = gap;
    }
    public void ResetRatio()
    {
        Ratio = 0;
        ratioText.text = string.Empty;
        ratioTextNormal.text = string.Empty;
    }
    public void InitOverLay(int reel, int sym, int jackpot = 0, int gap = 0)
    {
        for (int i = 0; i < BGs.Length; i++) BGs[i].SetActive(false);

        Reel = reel;
        Sym = sym;
        // OriginalPos is taken before SetStartPosition moves the overlay, so it keeps the home
        // position.
        OriginalPos = transform.position;

        SetGap(gap);
        SetStartPosition();

        JackpotType = jackpot;

        // Waits one frame before choosing the first animation state.
        StartCoroutine(_InitOverLayFirst(AnimActionType.Idle));
    }
    public void InitOverLayLock(int reel, int sym, int jackpot = 0, int gap = 0)
    {
        for (int i = 0; i < BGs.Length; i++) BGs[i].SetActive(false);

        Reel = reel;
        Sym = sym;
        OriginalPos = transform.position;

        SetGap(gap);
        SetStartPosition();

        JackpotType = jackpot;

        StartCoroutine(_InitOverLay(AnimActionType.Idle));
        // The background is hidden for half a second, then shown.
        StartCoroutine(InvokeBGShow(0.5f));
    }

    IEnumerator _InitOverLayFirst(AnimActionType anim)
    {
        yield return null;
        AnimationPlayFirst(anim);
    }

    IEnumerator _InitOverLay(AnimActionType anim)
    {
        yield return null;
        AnimationPlay(anim);
    }
    public void BGShow(bool show)
    {
        BGs[Sym].SetActive(show);
    }
    /// <summary>
    /// Only a nonzero gap moves the overlay. Reel 2 with gap 2 starts over reel 0's symbol at row
    /// Sym + 1, and gap -1 starts one reel to the right.
    /// </summary>
    public void SetStartPosition()
    {
        if (Gap != 0)
        {
            transform.position = Singleton<BaseSlotMachine>.instance.GetSymbolPosition(Reel - Gap, Sym + 1) + Vector3.forward * -30f;
        }
    }
    /// <summary>
    /// Eases X back to OriginalPos over time; the background is hidden for 3.5 s either way.
    /// </summary>
    public void Gather(float time)
    {
        if (Gap != 0)
        {
            transform.DOMoveX(OriginalPos.x, time).SetEase(Ease.OutCubic);
        }
        StartCoroutine(InvokeBGShow(3.5f));
    }
    IEnumerator InvokeBGShow(float time)
    {
        BGShow(false);
        yield return new WaitForSeconds(time);
        BGShow(true);
    }
    IEnumerator InvokeToIdleShow(float time)
    {
        yield return new WaitForSeconds(time);
        AnimationPlay(AnimActionType.Idle);
    }
    /// <summary>
    /// Any jackpot type replaces the requested action with STATIC: type 3 plays J_3_STATIC, and
    /// type 0 with Idle plays Idle.
    /// </summary>
    public void AnimationPlayFirst(AnimActionType anim)
    {
        string str = GetJackpotID();
        str += anim.ToString();

        if (JackpotType > 0)
        {
            str = GetJackpotID();
            str += AnimActionType.STATIC.ToString();
        }

        SymbolAnim.Play(str);
    }
    /// <summary>
    /// Idle always plays unprefixed, and other actions take the jackpot prefix; type 2 with Pay
    /// plays J_2_Pay.
    /// </summary>
    public void AnimationPlay(AnimActionType anim)
    {
        string str = GetJackpotID();
        str += anim.ToString();
        if (anim == AnimActionType.Idle)
        {
            str = anim.ToString();
        }

        SymbolAnim.Play(str);
    }

    /// <summary>
    /// Returns the raw ratio; the manager multiplies it by the bet.
    /// </summary>
    public long PayWin()
    {
        GameManager.SoundPlay((BaseSlotManager.instance as FortunePhoenixSlotManager).SOUND_LINEFULLREFRESH);
        AnimationPlay(AnimActionType.Pay);

        return Ratio;
    }
}
