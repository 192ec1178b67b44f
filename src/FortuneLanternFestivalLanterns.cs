/*
 * Moves one lantern in a straight line toward a target, frame by frame. When it gets there, a lock
 * lantern reports its slot to the lantern manager and destroys itself; any other lantern hides so
 * the pool can reuse it.
 */
using System.Collections;
using UnityEngine;

public class FortuneLanternFestivalLanterns : MonoBehaviour
{
    public float MyScale;
    public float Speed;
    public Vector3 Target;

    public float TargetDistance;
    public float RealSpeed;

    public Animator MyAnim;

    public bool bIsLock;
    public int LockId;

    public void InitLantern(float scale, float speed,Vector3 target, Vector3 originPos, bool isLock, int lockId = 0)
    {
        // Stops a movement still running from a previous use, so a reused pooled lantern never
        // runs two MoveLantern loops at once.
        StopAllCoroutines();

        bIsLock = isLock;

        MyScale = scale;
        transform.localScale = new Vector3(MyScale,MyScale,MyScale);

        transform.position = originPos;

        Speed = speed;
        Target = target;        

        TargetDistance = Vector3.Distance(target, originPos);
        // Speed is treated as a duration: a distance of 10 and a Speed of 5 give 2 units per
        // second.
        RealSpeed = TargetDistance / Speed;

        LockId = lockId;

        // The integer Random.Range excludes its upper bound, so this plays the animator state "0",
        // "1" or "2".
        MyAnim.Play(Random.Range(0, 3).ToString());

        StartCoroutine(MoveLantern());
    }

    private IEnumerator MoveLantern()
    {
        while (true)
        {
            transform.position += ((Target - transform.position).normalized) * RealSpeed * Time.deltaTime;
            // The loop ends only once the lantern passes the target's height, so it relies on
            // upward travel, and the lantern is then snapped exactly onto the target.
            if (transform.position.y > Target.y)
            {
                transform.position = Target;
                break;
            }
            yield return null;
        }
        if (bIsLock)
        {
            SendLockMessage();
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void SendLockMessage()
    {
        Singleton<FortuneLanternFestivalLanternManager>.instance.WildLock(LockId);
    }
}
