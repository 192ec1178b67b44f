/*
 * Drives the single spin control of a slot screen: one shared Button whose visible face is picked
 * from several child objects by a state (start or stop, enabled or disabled, invisible) and a mode
 * (normal, auto spin, bankrupt, free spin). SetState draws the face for the current mode, and
 * SetMode records a new mode and then reapplies the current state, so the two can be called in
 * either order. Pointer down and up always go to BaseSlotUI, while clicks only reach it in the two
 * enabled states. EnterBankrupt briefly locks out state changes while the bankrupt animation
 * plays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Recorded as given to SetState; click handling reads it directly, so a state whose face stays
/// interactable can still ignore clicks.
/// </summary>
public enum SpinButtonState
{
    START_ENABLED,
    STOP_ENABLED,
    START_DISABLED,
    STOP_DISABLED,
    INVISIBLE,
}
/// <summary>
/// Chooses which child face a state shows; NORMAL turns into BANKRUPT while BaseSlotManager is in
/// bankrupt mode.
/// </summary>
public enum SpinButtonMode
{
    NORMAL,
    AUTO_SPIN,
    BANKRUPT,
    FREE_SPIN
}

public class SpinButton : Hidable, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public static SpinButton instance;

    [SerializeField]
    protected Button gameButton;
    [SerializeField]
    protected GameObject spinButton;
    [SerializeField]
    protected GameObject spinButtonLongClick;
    [SerializeField]
    protected GameObject stopButton;
    [SerializeField]
    protected GameObject stopButtonForAutoSpinCancel;
    [SerializeField]
    protected GameObject bankRuptButton;
    [SerializeField]
    protected Animator bankRuptButtonAnim;
    [SerializeField]
    protected GameObject freeSpinButton;
    [SerializeField]
    protected Text bankRuptSpinsText;
    [SerializeField]
    protected Text freeSpinsText;
    [SerializeField]
    protected GameObject disableImage;
    [SerializeField]
    protected GameObject spinEffect;
    [SerializeField]
    protected GameObject[] freeSpinEffect;

    /// <summary>
    /// The face chosen for the current state and mode; its Image becomes the Button's target
    /// graphic, so the Button's transitions tint the face that is actually visible.
    /// </summary>
    protected GameObject currButton;

    public SpinButtonState CurrentSpinButtonState { get; private set; }
    public SpinButtonMode CurrentSpinButtonMode { get; private set; }

    /// <summary>
    /// Set the first time START_ENABLED is applied, and stays set until ResetTagLoadAudioSource
    /// clears it.
    /// </summary>
    private bool TagLoadAudioSource = false;

    public void ResetTagLoadAudioSource()
    {
        TagLoadAudioSource = false;
    }

    public void SetTagLoadAudioSource()
    {
        TagLoadAudioSource = true;
    }

    /// <summary>
    /// True between EnterBankrupt and EndBankruptCount; while it is set, SetState ignores every
    /// call, including the one made from SetMode.
    /// </summary>
    protected bool StartBankrupt;

    void Awake()
    {
        instance = this;
        base.Awake();
        // Only fields are initialised here; no face is shown or hidden until the first SetState
        // call.
        CurrentSpinButtonState = SpinButtonState.START_DISABLED;
        CurrentSpinButtonMode = SpinButtonMode.NORMAL;
        currButton = spinButton;
        gameButton.interactable = false;
    }

    public void SetState(SpinButtonState state)
    {
        // An ignored state is not recorded either, so after the lock ends CurrentSpinButtonState
        // still holds the state from before it.
        if (StartBankrupt) return;

        // Enabled first so each ChangeTo method starts from an interactable button, and only the
        // disabled variants switch it off again.
        Enable();
        CurrentSpinButtonState = state;
        switch (state)
        {
            case SpinButtonState.START_ENABLED:
                ChangeToSpinEnable();
                if (false == TagLoadAudioSource)
                {
                    if (GameManager.LobbyMode)
                    {

                    }
                    TagLoadAudioSource = true;
                }
                break;
            case SpinButtonState.STOP_ENABLED:
                ChangeToStopEnable();
                break;
            case SpinButtonState.START_DISABLED:
                ChangeToSpinDisable();
                break;
            case SpinButtonState.STOP_DISABLED:
                ChangeToStopDisable();
                break;
            case SpinButtonState.INVISIBLE:
                // The previous face stays active; only interactivity is removed and the disable
                // overlay is shown.
                Disable();
                break;
        }
    }

    public void SetMode(SpinButtonMode mode)
    {
        Debug.LogFormat("SpinButton::SetMode({0})", mode);
        CurrentSpinButtonMode = mode;
        switch (mode)
        {
            case SpinButtonMode.NORMAL:
                // Redirecting through SetMode stores BANKRUPT as the mode rather than NORMAL.
                if (BaseSlotManager.GetInstance().IsBankruptMode)
                {
                    SetMode(SpinButtonMode.BANKRUPT);
                }
                else
                {
                    FreeSpinEffectOff();
                    AutoSpinEffectOff();
                    SetState(CurrentSpinButtonState);
                }
                break;
            case SpinButtonMode.AUTO_SPIN:
                FreeSpinEffectOff();
                AutoSpinEffectOn();
                SetState(CurrentSpinButtonState);
                break;
            case SpinButtonMode.BANKRUPT:
                // Free-spin effects are left as they were in this mode.
                SetState(CurrentSpinButtonState);
                break;
            case SpinButtonMode.FREE_SPIN:
                FreeSpinEffectOn();
                SetState(CurrentSpinButtonState);
                break;
        }
    }

    public virtual void EnterBankrupt()
    {
        // The mode is set before StartBankrupt is raised so the SetState inside SetMode still
        // draws the bankrupt face; the flag then blocks further changes.
        instance.SetMode(SpinButtonMode.BANKRUPT);
        StartBankrupt = true;
        bankRuptButton.GetComponent<Animator>().enabled = true;
        // Invoke finds the method by name, so renaming EndBankruptCount would leave the lock in
        // place; after 1.2 seconds the flag clears and the animator is switched off again.
        Invoke("EndBankruptCount", 1.2f);
    }

    public virtual void EndBankruptCount()
    {
        StartBankrupt = false;
        bankRuptButton.GetComponent<Animator>().enabled = false;
    }

    public bool isFreeSpinMode()
    {
        if (CurrentSpinButtonMode == SpinButtonMode.FREE_SPIN)
            return true;

        return false;
    }

    public bool isBankruptMode()
    {
        if (CurrentSpinButtonMode == SpinButtonMode.BANKRUPT)
            return true;

        return false;
    }

    public virtual void Enable()
    {
        gameButton.interactable = true;
        disableImage.SetActive(false);
    }

    public virtual void Disable()
    {
        gameButton.interactable = false;
        disableImage.SetActive(true);
    }

    /// <summary>
    /// Every face is turned off before one is turned back on, so only one stays visible after a
    /// ChangeTo call.
    /// </summary>
    private void HideAllButton()
    {
        spinButton.SetActive(false);
        spinButtonLongClick.SetActive(false);
        stopButton.SetActive(false);
        stopButtonForAutoSpinCancel.SetActive(false);
        bankRuptButton.SetActive(false);
        freeSpinButton.SetActive(false);
    }

    private void AutoSpinEffectOn()
    {
    }

    private void AutoSpinEffectOff()
    {
    }

    private void FreeSpinEffectOn()
    {
        for (int i = 0; i < freeSpinEffect.Length; ++i)
        {
            freeSpinEffect[i].SetActive(true);
        }
    }

    private void FreeSpinEffectOff()
    {
        for (int i = 0; i < freeSpinEffect.Length; ++i)
        {
            freeSpinEffect[i].SetActive(false);
        }
    }

    private void ChangeToSpinEnable()
    {
        HideAllButton();
        switch (CurrentSpinButtonMode)
        {
            case SpinButtonMode.NORMAL:
                currButton = spinButton;
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.AUTO_SPIN:
                // In auto spin the start state shows the cancel face, the same one the stop state
                // uses.
                currButton = stopButtonForAutoSpinCancel;
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.BANKRUPT:
                currButton = bankRuptButton;
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.FREE_SPIN:
                currButton = freeSpinButton;
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
        }
    }

    private void ChangeToStopEnable()
    {
        HideAllButton();
        switch (CurrentSpinButtonMode)
        {
            case SpinButtonMode.NORMAL:
                currButton = stopButton;
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.AUTO_SPIN:
                currButton = stopButtonForAutoSpinCancel;
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.BANKRUPT:
                // While WinManager reports a big win on screen the plain stop face is shown;
                // otherwise the bankrupt face stays.
                if (WinManager.instance.NowShowBigWin())
                {
                    currButton = stopButton;
                }
                else
                {
                    currButton = bankRuptButton;
                }
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.FREE_SPIN:
                // Free spins share the normal stop face.
                currButton = stopButton;
                currButton.SetActive(true);
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
        }
    }

    private void ChangeToSpinDisable()
    {
        HideAllButton();
        switch (CurrentSpinButtonMode)
        {
            case SpinButtonMode.NORMAL:
                spinButton.SetActive(true);
                currButton = spinButton;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Disable();
                break;
            case SpinButtonMode.AUTO_SPIN:
                spinButton.SetActive(true);
                currButton = spinButton;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Disable();
                break;
            // Bankrupt and free-spin faces remain interactable even in the disabled start state;
            // only NORMAL and AUTO_SPIN are actually disabled.
            case SpinButtonMode.BANKRUPT:
                bankRuptButton.SetActive(true);
                currButton = bankRuptButton;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.FREE_SPIN:
                freeSpinButton.SetActive(true);
                currButton = freeSpinButton;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
        }
    }

    private void ChangeToStopDisable()
    {
        HideAllButton();
        switch (CurrentSpinButtonMode)
        {
            case SpinButtonMode.NORMAL:
                stopButton.SetActive(true);
                currButton = stopButton;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Disable();
                break;
            case SpinButtonMode.AUTO_SPIN:
                stopButtonForAutoSpinCancel.SetActive(true);
                currButton = stopButtonForAutoSpinCancel;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Disable();
                break;
            // As with the disabled start state, the bankrupt and free-spin faces stay interactable
            // here.
            case SpinButtonMode.BANKRUPT:
                bankRuptButton.SetActive(true);
                currButton = bankRuptButton;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
            case SpinButtonMode.FREE_SPIN:
                freeSpinButton.SetActive(true);
                currButton = freeSpinButton;
                gameButton.targetGraphic = currButton.GetComponent<Image>();
                Enable();
                break;
        }
    }

    /// <summary>
    /// Forwarded on every press regardless of state or mode, so BaseSlotUI sees down and up events
    /// even when a click would be ignored.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        BaseSlotUI.GetInstance().SpinButtonDown();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        BaseSlotUI.GetInstance().SpinButtonUp();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // START_DISABLED, STOP_DISABLED and INVISIBLE fall through without a call, and both
        // enabled states go to the same handler.
        switch (CurrentSpinButtonState)
        {
            case SpinButtonState.START_ENABLED:
                BaseSlotUI.GetInstance().OnSpinButton();
                break;
            case SpinButtonState.STOP_ENABLED:
                BaseSlotUI.GetInstance().OnSpinButton();
                break;
        }
    }

    /// <summary>
    /// Shows the remaining free-spin count on the free-spin face.
    /// </summary>
    public virtual void UpdateInSlotInfo(int FreeSpins)
    {
        freeSpinsText.text = FreeSpins.ToString();
    }

    /// <summary>
    /// Shows the bankrupt face's remaining spin count in the same way.
    /// </summary>
    public virtual void UpdateBankruptInfo(int FreeSpins)
    {
        bankRuptSpinsText.text = FreeSpins.ToString();
    }
}
