/*
 * Passes calls to five MKPeach components, one per reel, so callers can set, grow, drop or clear
 * all peaches through the static instance.
 */
using UnityEngine;

public class MKPeachManager : MonoBehaviour
{
    public static MKPeachManager instance;

    [SerializeField]
    MKPeach peach0;
    [SerializeField]
    MKPeach peach1;
    [SerializeField]
    MKPeach peach2;
    [SerializeField]
    MKPeach peach3;
    [SerializeField]
    MKPeach peach4;

    [SerializeField]
    AudioClip peachChangeSoundClip;

    AudioSource audio;

    private void Awake()
    {
        instance = this;

        audio = GetComponent<AudioSource>();
    }

    public void CreatePeach(int State0, int State1, int State2, int State3, int State4)
    {
        // Each int is cast straight to PEACH_STATE, so -1 means SEED, 0 FLOWER, 3 PEACH3 and 7
        // DROP_NOTHING.
        peach0.SetState((MKPeach.PEACH_STATE)State0);
        peach1.SetState((MKPeach.PEACH_STATE)State1);
        peach2.SetState((MKPeach.PEACH_STATE)State2);
        peach3.SetState((MKPeach.PEACH_STATE)State3);
        peach4.SetState((MKPeach.PEACH_STATE)State4);
    }

    public void GrowPeach()
    {
        // The sound plays once here, while each peach reacts to NextStep according to its own
        // state.
        audio.PlayOneShot(peachChangeSoundClip);
        peach0.NextStep();
        peach1.NextStep();
        peach2.NextStep();
        peach3.NextStep();
        peach4.NextStep();
    }

    public void DropPeach(int PeachIndex, int DropTargetPos)
    {
        // This is scheduled before the index check, so an index outside 0 to 4 still queues the
        // delayed call but drops no peach.
        Invoke("PlayPeachDropSound", 0.3f);

        if (PeachIndex == 0)
        {
            peach0.Drop(DropTargetPos);

        }
        else if (PeachIndex == 1)
        {
            peach1.Drop(DropTargetPos);

        }
        else if (PeachIndex == 2)
        {
            peach2.Drop(DropTargetPos);

        }
        else if (PeachIndex == 3)
        {
            peach3.Drop(DropTargetPos);

        }
        else if (PeachIndex == 4)
        {
            peach4.Drop(DropTargetPos);
        }
    }

    public void ClearPeachAll()
    {
        peach0.Clear();
        peach1.Clear();
        peach2.Clear();
        peach3.Clear();
        peach4.Clear();
    }

}
