/*
 * Drives one firework column through a set of visual states, each shown by activating one child
 * object. Public methods switch the state directly, and several also set the change flag and reset
 * currTime so that Update times that state. DOWN moves on to NORMAL after 0.9 seconds and WILDOPEN
 * to WILDNORMAL after 0.49 seconds, while BURN and WILDHIT only stop timing after 2.8 and 2.4
 * seconds. Clear resets the state machine without touching what is shown, and Hide turns every
 * state object off.
 */
using UnityEngine;

public class LDFirework : MonoBehaviour
{
    public enum STATE
    {
        DOWN,       //초기
        NORMAL,     //상시
        BURN,       //점화
        NOTHING,    //일반심볼
        NOTHINGCLOSE,    //일반심볼 사라질때
        WILDOPEN,   //와일드 심볼 열리기
        WILDHIT,    //와일드 심볼 점화
        WILDNORMAL, //와일드 심볼 상시
        WILDCLOSE,  //와일드 심볼 닫기
    };
    
    [SerializeField]
    private GameObject down;
    [SerializeField]
    private GameObject normal;
    [SerializeField]
    private GameObject burn;
    [SerializeField]
    private GameObject nothing;
    [SerializeField]
    private GameObject nothingClose;
    [SerializeField]
    private GameObject wildOpen;
    [SerializeField]
    private GameObject wildHit;
    [SerializeField]
    private GameObject wildNormal;
    [SerializeField]
    private GameObject wildClose;
    [SerializeField]
    private AudioClip audioClipWildOpen;

    /// <summary>
    /// While true, Update accumulates currTime for the current state; a state with no case in
    /// Update leaves the flag set, but nothing happens.
    /// </summary>
    private bool change = false;
    private float currTime = 0f;

    /// <summary>
    /// Object for the current state; every state method sets it, but Nothing and Clear do not
    /// activate it.
    /// </summary>
    private GameObject currObj;
    private STATE currState;

    private AudioSource audio;

    /// <summary>
    /// Starts in DOWN without showing anything; WildOpen needs an AudioSource on this same object.
    /// </summary>
    private void Awake()
    {
        currObj = down;
        currState = STATE.DOWN;
        audio = GetComponent<AudioSource>();
    }

    public void Down()
    {
        change = true;
        currTime = 0f;

        currObj = down;
        // Turning it off and on again restarts the down object even when it is already active; the
        // other state objects are not hidden here.
        currObj.SetActive(false);
        currObj.SetActive(true);
        currState = STATE.DOWN;
    }

    public void Clear()
    {
        // Unlike Down, nothing is shown or hidden here, so the scene keeps whatever was last
        // active.
        change = false;
        currTime = 0f;
        currObj = down;
        currState = STATE.DOWN;
    }

    public void Hide()
    {
        down.SetActive(false);
        normal.SetActive(false);
        burn.SetActive(false);
        nothing.SetActive(false);
        nothingClose.SetActive(false);
        wildOpen.SetActive(false);
        wildHit.SetActive(false);
        wildNormal.SetActive(false);
        wildClose.SetActive(false);
    }

    public void Normal()
    {
        DeActiveAll();
        currObj = normal;
        currObj.SetActive(true);
        currState = STATE.NORMAL;
    }

    public void Burn()
    {
        change = true;
        currTime = 0f;
        DeActiveAll();
        currObj = burn;
        currObj.SetActive(true);
        currState = STATE.BURN;
    }

    public void Nothing()
    {
        // NOTHING has no case in Update, so the timer set here never advances; the nothing object
        // is not activated and the current objects stay visible.
        change = true;
        currTime = 0f;
        currObj = nothing;
        currState = STATE.NOTHING;
    }

    public void NothingClose()
    {
        DeActiveAll();

        currObj = nothingClose;
        currObj.SetActive(true);
        currState = STATE.NOTHINGCLOSE;
    }

    public void WildOpen()
    {
        // The wild-open sound plays before the visual switch.
        audio.PlayOneShot(audioClipWildOpen);

        change = true;
        currTime = 0f;
        DeActiveAll();

        currState = STATE.WILDOPEN;
        currObj = wildOpen;
        currObj.SetActive(true);
    }

    public void WildHit()
    {
        change = true;
        currTime = 0f;
        DeActiveAll();

        currObj = wildHit;
        currObj.SetActive(true);
        currState = STATE.WILDHIT;
    }

    public void WildNormal()
    {
        DeActiveAll();

        currObj = wildNormal;
        currObj.SetActive(true);
        currState = STATE.WILDNORMAL;
    }

    public void WildClose()
    {
        DeActiveAll();

        currObj = wildClose;
        currObj.SetActive(true);
        currState = STATE.WILDCLOSE;
    }

    public void DeActiveAll()
    {
        down.SetActive(false);
        normal.SetActive(false);
        burn.SetActive(false);
        nothing.SetActive(false);
        nothingClose.SetActive(false);
        wildOpen.SetActive(false);
        wildHit.SetActive(false);
        wildNormal.SetActive(false);
        wildClose.SetActive(false);
    }

    /// <summary>
    /// Only DOWN, BURN, WILDOPEN and WILDHIT are timed. For example, after Down the frames add
    /// deltaTime until about 0.9 seconds, then Normal is shown and change is cleared, which stops
    /// further timing.
    /// </summary>
    void Update()
    {
        if (!change)
            return;

        switch (currState)
        {
            case STATE.DOWN:
                currTime += Time.deltaTime;
                if (currTime >= 0.9f)
                {
                    currTime = 0f;
                    change = false;
                    Normal(); 
                }
                break;
            case STATE.BURN:
                currTime += Time.deltaTime;
                // When the timer ends, only the flag clears; the burn object stays active until
                // another state is chosen.
                if (currTime >= 2.8f)
                {
                    currTime = 0f;
                    change = false;
                }
                break;
            case STATE.WILDOPEN:
                currTime += Time.deltaTime;
                if (currTime >= 0.49f)
                {
                    currTime = 0f;
                    change = false;
                    WildNormal();
                }
                break;
            case STATE.WILDHIT:
                currTime += Time.deltaTime;
                if (currTime >= 2.4f)
                {
                    currTime = 0f;
                    change = false;
                }
                break;
        }
    }
}
