/*
 * Loads a prefab by name and, when auto-destruct is requested, makes it destroy itself once its
 * current animation ends. Create adds an event at the end of the layer-0 clip, and the Animator
 * calls DestroyThis when playback reaches that time.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AniController :  MonoBehaviour
{
    public static AniController Create(string name, Transform parent = null, bool bAutoDestruct = true)
    {
		GameObject go = Singleton<AssetBundleManager>.Instance.LoadPrefabs(name, parent, false);

        if (bAutoDestruct)
        {
		    AniController ani = go.GetComponent<AniController>();
		    if(ani == null)
			    ani = go.AddComponent<AniController>();


            AnimationClip clip = ani.Clip;
            if (clip != null)
            {
                AnimationEvent evt = new AnimationEvent();
                // The event finds its method by name, so this string must match DestroyThis.
                evt.functionName = "DestroyThis";
                evt.time = ani.Clip.length;

                clip.AddEvent(evt);
            }

            return ani;
        }

        return null;
    }

    Animator animator
    {
        get { return GetComponent<Animator>(); }
    }

    AnimationClip Clip
    {
        get
        {
            // Only layer 0 is read, and its first clip is used.
            AnimatorClipInfo[] clip = animator.GetCurrentAnimatorClipInfo(0);
            if (clip.Length > 0)
            {
                return animator.GetCurrentAnimatorClipInfo(0)[0].clip;
            }

            return null;
        }
    }

    void DestroyThis()
    {
        Destroy(gameObject);
    }
}
