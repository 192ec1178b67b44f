/*
 * Flies a particle object along a quadratic Bezier curve from an origin to a target, then plays a
 * burst and destroys itself. SetTarget is the entry point: it places the object, computes the
 * curve's control point and starts DoMove. DoMove takes its pre-delay and flight time from the
 * GreatFortuneFirecrackerJackpotTrigger singleton.
 */
using System.Collections;
using UnityEngine;
public class GreatFortuneFirecrackerBezier : MonoBehaviour
{
    [SerializeField]
    private Vector3 TargetTransform;

    [SerializeField]
    private Vector3 OriginTransform;

    [SerializeField]
    private Vector3 MiddlePos;

    [SerializeField]
    private ParticleSystem MyParticle;

    [SerializeField]
    private GameObject MyParticleBomb;

    [SerializeField]
    private ParticleSystem MyBombParticle;

    [SerializeField]
    private float TurningAngle = 30f;

    public void SetTarget(Vector3 origin, Vector3 target)
    {
        OriginTransform = origin;
        base.transform.position = OriginTransform;
        TargetTransform = target;
        SetMiddle(origin, target);
        base.transform.GetChild(0).SetActive(false);
        MyParticle = base.transform.GetChild(0).GetComponent<ParticleSystem>();
        StartCoroutine(DoMove());
    }

    /// <summary>
    /// The trail child stays hidden during the pre-delay. After arrival the burst runs 1.08 s
    /// before it stops, and the object is destroyed 1.06 s later.
    /// </summary>
    private IEnumerator DoMove()
    {
        float Timer = 0f;
        float endTimer = Singleton<GreatFortuneFirecrackerJackpotTrigger>.a.ParticleMoveTime;
        yield return new WaitForSeconds(Singleton<GreatFortuneFirecrackerJackpotTrigger>.a.ParticleMovePreTime);
        base.transform.GetChild(0).SetActive(true);
        while (Timer < endTimer)
        {
            base.transform.position = GetLinePoint(Timer / endTimer);
            Timer += Time.deltaTime;
            yield return null;
        }
        MyParticle.Stop();
        MyParticleBomb.SetActive(value: true);
        yield return new WaitForSeconds(1.08f);
        MyBombParticle.Stop();
        yield return new WaitForSeconds(1.06f);
        Object.Destroy(base.gameObject);
    }

    private Vector3 GetLinePoint(float t)
    {
        return GetPoint(OriginTransform, MiddlePos, TargetTransform, t);
    }

    /// <summary>
    /// Places the control point on the perpendicular bisector of start and target. The direction is
    /// rotated about z by -TurningAngle when the target lies to the right (x &gt; 0) and by
    /// +TurningAngle otherwise, then scaled to half the distance over cos(angle). A distance of 10
    /// at 30 degrees gives 5 / 0.866 ≈ 5.77.
    /// </summary>
    private void SetMiddle(Vector3 start, Vector3 target)
    {
        MiddlePos = target - start;
        float dirpower = 1f;
        if (MiddlePos.x > 0f)
        {
            dirpower *= -1f;
        }
        float dis = Vector3.Distance(start, target) / 2f / Mathf.Cos((float)Mathf.PI / 180f * TurningAngle);
        MiddlePos = Quaternion.Euler(0f, 0f, TurningAngle * dirpower) * MiddlePos;
        MiddlePos = MiddlePos.normalized * dis + start;
    }

    /// <summary>
    /// Quadratic Bezier (1-t)²p0 + 2(1-t)t p1 + t²p2 with t clamped to 0..1; t = 0.5 gives a
    /// quarter of each end plus half the control point.
    /// </summary>
    private Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        return oneMinusT * oneMinusT * p0 + 2f * oneMinusT * t * p1 + t * t * p2;
    }
}
