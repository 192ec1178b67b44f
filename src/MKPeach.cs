/*
 * Drives one peach graphic through a timed state machine, showing one child object per state.
 * SetState hides everything and shows the object for the new state. NextStep starts a 0.5s growth
 * transition from FLOWER, PEACH1 or PEACH2, and Drop arms a fall from PEACH3 only. Update advances
 * the state once changing is set and the timer passes its threshold. After a drop it returns on
 * its own to SEED and then FLOWER, playing the change sound. Clear stops any pending step and
 * hides everything.
 */
using UnityEngine;

public class MKPeach : MonoBehaviour
{
    public enum PEACH_STATE
    {
        /// <summary>
        /// SEED is -1, so FLOWER is 0 and DROP_NOTHING is 7; integers cast into this enum, as
        /// MKPeachManager does, follow that numbering.
        /// </summary>
        SEED = -1, FLOWER, PEACH1, PEACH2, PEACH3, DROP_HIGH, DROP_MID, DROP_LOW, DROP_NOTHING
    }

    public PEACH_STATE state;

    public GameObject currObj;
    /// <summary>
    /// Row chosen by Drop and read by Update in PEACH3 to pick the drop object: 0 high, 1 mid, 2
    /// low, 3 nothing. It is reset to -1 after use.
    /// </summary>
    public int dropTargetPos;

    [SerializeField]
    GameObject peachStayLv0;
    [SerializeField]
    GameObject peachStayLv1;
    [SerializeField]
    GameObject peachStayLv2;
    [SerializeField]
    GameObject peachStayLv3;
    [SerializeField]
    GameObject peachSeedToFlower;
    [SerializeField]
    GameObject peachStayLv0ToLv1;
    [SerializeField]
    GameObject peachStayLv1ToLv2;
    [SerializeField]
    GameObject peachStayLv2ToLv3;
    [SerializeField]
    GameObject peachDropHigh;
    [SerializeField]
    GameObject peachDropMid;
    [SerializeField]
    GameObject peachDropLow;
    [SerializeField]
    GameObject peachDropNothing;

    [SerializeField]
    AudioClip peachChangeSoundClip;

    /// <summary>
    /// When true, Update accumulates currTime and moves to the next state once it reaches 0.5s
    /// (0.95s for the high, mid and low drops).
    /// </summary>
    bool changing;
    float currTime;

    AudioSource audio;

    private void Awake()
    {
        audio = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // A SetState(SEED) made before Start runs has its changing flag cleared here, so that seed
        // would not advance.
        changing = false;
        currTime = 0;
    }

    public void SetState(PEACH_STATE State)
    {
        // Everything is hidden first so only the object of the new state stays visible.
        DeActiveAll();

        state = State;
        switch (state)
        {
            case PEACH_STATE.SEED:
                currObj = peachSeedToFlower;
                currObj.SetActive(true);

                // SEED is the only state that starts its own timer here; Update moves it to FLOWER
                // after 0.5s.
                changing = true;
                currTime = 0;
                break;
            case PEACH_STATE.FLOWER:
                currObj = peachStayLv0;
                currObj.SetActive(true);
                break;
            case PEACH_STATE.PEACH1:
                currObj = peachStayLv1;
                currObj.SetActive(true);
                break;
            case PEACH_STATE.PEACH2:
                currObj = peachStayLv2;
                currObj.SetActive(true);
                break;
            case PEACH_STATE.PEACH3:
                currObj = peachStayLv3;
                currObj.SetActive(true);
                break;
            case PEACH_STATE.DROP_HIGH:
                currObj = peachDropHigh;
                currObj.SetActive(true);
                break;
            case PEACH_STATE.DROP_MID:
                currObj = peachDropMid;
                currObj.SetActive(true);
                break;
            case PEACH_STATE.DROP_LOW:
                currObj = peachDropLow;
                currObj.SetActive(true);
                break;
            case PEACH_STATE.DROP_NOTHING:
                currObj = peachDropNothing;
                currObj.SetActive(true);
                break;
        }
        
    }

    private void DeActiveAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Applied to each direct child; this is how SetState, Clear and the drop timers clear
            // whatever was shown before.
            transform.GetChild(i).SetActive(false);
        }
    }

    public void NextStep()
    {
        switch (state)
        {
            // SetState(FLOWER) does not touch changing, so the flag set here stays on and Update
            // moves this peach on to PEACH1 after another 0.5s.
            case PEACH_STATE.SEED:
                currTime = 0;
                changing = true;
                SetState(PEACH_STATE.FLOWER);
                break;
            case PEACH_STATE.FLOWER:
                // The state stays FLOWER while the transition object plays; Update switches to
                // PEACH1 when the 0.5s timer ends.
                currObj.SetActive(false);

                currObj = peachStayLv0ToLv1;
                currObj.SetActive(true);

                changing = true;
                currTime = 0;
                break;
            case PEACH_STATE.PEACH1:
                currObj.SetActive(false);

                currObj = peachStayLv1ToLv2;
                currObj.SetActive(true);

                changing = true;
                currTime = 0;
                break;
            case PEACH_STATE.PEACH2:
                currObj.SetActive(false);

                currObj = peachStayLv2ToLv3;
                currObj.SetActive(true);

                changing = true;
                currTime = 0;
                break;
        }
    }

    public void Drop(int TargetPos)
    {
        // Only a fully grown PEACH3 responds; any other state ignores the call and the target is
        // not stored.
        switch (state)
        {
            case PEACH_STATE.PEACH3:
                changing = true;
                currTime = 0;
                dropTargetPos = TargetPos;
                break;
        }
    }

    public void Clear()
    {
        changing = false;
        currTime = 0;
        DeActiveAll();
    }

    private void Update()
    {
        if (!changing)
        {
            return;
        }

        switch (state)
        {
            case PEACH_STATE.SEED:
                {
                    currTime += Time.deltaTime;
                    if(currTime >= 0.5f)
                    {
                        // changing is cleared before SetState, so FLOWER is shown and then waits
                        // for the next NextStep.
                        currTime = 0;
                        changing = false;

                        SetState(PEACH_STATE.FLOWER);
                    }
                }
                break;
            case PEACH_STATE.FLOWER:
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 0.5f)
                    {
                        currTime = 0;
                        changing = false;

                        SetState(PEACH_STATE.PEACH1);
                    }
                }
                break;
            case PEACH_STATE.PEACH1:
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 0.5f)
                    {
                        currTime = 0;
                        changing = false;

                        SetState(PEACH_STATE.PEACH2);
                    }
                }
                break;
            case PEACH_STATE.PEACH2:
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 0.5f)
                    {
                        currTime = 0;
                        changing = false;

                        SetState(PEACH_STATE.PEACH3);
                    }
                }
                break;
            case PEACH_STATE.PEACH3:
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 0.5f)
                    {
                        // changing stays set here, so the chosen drop state runs its own timer
                        // right away.
                        currTime = 0;

                        // A target outside 0 to 3 leaves the state at PEACH3 with changing still
                        // set. This branch then repeats every 0.5s and does nothing, since the
                        // target is now -1.
                        if (dropTargetPos == 0)
                        {
                            SetState(PEACH_STATE.DROP_HIGH);
                        }
                        else if (dropTargetPos == 1)
                        {
                            SetState(PEACH_STATE.DROP_MID);
                        }
                        else if (dropTargetPos == 2)
                        {
                            SetState(PEACH_STATE.DROP_LOW);
                        }
                        else if (dropTargetPos == 3)
                        {
                            SetState(PEACH_STATE.DROP_NOTHING);
                        }

                        dropTargetPos = -1;
                    }
                }
                break;
            case PEACH_STATE.DROP_HIGH:
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 0.95f)
                    {
                        currTime = 0;

                        // Returning to SEED restarts its timer, so after 0.5s more the peach shows
                        // FLOWER again. The change sound is restarted from the beginning each
                        // time.
                        DeActiveAll();
                        SetState(PEACH_STATE.SEED);
                        audio.Stop();
                        audio.clip = peachChangeSoundClip;
                        audio.Play();
                    }
                }
                break;
            case PEACH_STATE.DROP_MID:
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 0.95f)
                    {
                        currTime = 0;

                        DeActiveAll();
                        SetState(PEACH_STATE.SEED);
                        audio.Stop();
                        audio.clip = peachChangeSoundClip;
                        audio.Play();
                    }
                }
                break;
            case PEACH_STATE.DROP_LOW:
                {
                    currTime += Time.deltaTime;
                    if (currTime >= 0.95f)
                    {
                        currTime = 0;

                        DeActiveAll();
                        SetState(PEACH_STATE.SEED);
                        audio.Stop();
                        audio.clip = peachChangeSoundClip;
                        audio.Play();
                    }
                }
                break;
            case PEACH_STATE.DROP_NOTHING:
                {
                    currTime += Time.deltaTime;
                    // The empty drop returns sooner, after 0.5s instead of 0.95s.
                    if (currTime >= 0.5f)
                    {
                        currTime = 0;

                        DeActiveAll();
                        SetState(PEACH_STATE.SEED);
                        audio.Stop();
                        audio.clip = peachChangeSoundClip;
                        audio.Play();
                    }
                }
                break;
        }
    }
}
