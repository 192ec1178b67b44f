/*
 * Spawns Counter copies of emitObj under this object, tweens each toward target, and later
 * destroys the whole emitter. The Create helpers place the emitter at start and set target, and
 * the Start coroutine does the rest. SPREAD first scatters every copy around the emitter and then
 * flies it to target; DIRECT has each copy wait a random hold time and then follow a curve there.
 * In both modes a copy spawns endEffect where it lands and then destroys itself.
 */
using System.Collections;
using UnityEngine;

public class EmitAnimator : MonoBehaviour
{
    /// <summary>The spread size.</summary>
    [SerializeField] public float spreadSize = 3.5f;

    /// <summary>The spread time.</summary>
    [SerializeField] public float[] spreadTime = new float[]{0.5f, 0.8f};

    /// <summary>The hold time.</summary>
    [SerializeField] public float[] holdTime = new float[]{0.4f, 1.2f};

    /// <summary>The rotate angle.</summary>
    [SerializeField] public float[] rotateAngle = new float[]{-2000f, 2000f};

    /// <summary>The emit object.</summary>
    [SerializeField] public GameObject emitObj;

    /// <summary>
    /// Destination shared by every copy; it is read when Start builds the tweens.
    /// </summary>
    [SerializeField] public Vector3 target;

    /// <summary>
    /// Target 座標を設定します
    /// </summary>
    public Vector3 Target
    {
        set
        {
            this.target = value;
        }
    }

    /// <summary>the counter.</summary>
    [SerializeField] public int Counter;

    /// <summary>the move time.</summary>
    [SerializeField] public float moveTime;

    [SerializeField] public GameObject startEffect;
    [SerializeField] public GameObject endEffect;

    /// <summary>Emit Animation.</summary>
    public enum EmitType: int {
        SPREAD = 0,
        DIRECT = 1,
    }

    public EmitType aniType;

    /// <summary>
    /// Create EmitAnimation
    /// </summary>
    /// <param name="prefab">Prefab name.</param>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
    /// <returns>EmitAnimator.</returns>
    public static EmitAnimator Create(string prefab, Vector3 start, Vector3 end)
    {
        // Unlike the other two helpers, this one does not call Instantiate itself; it uses
        // whatever object LoadPrefabs returns.
        GameObject obj = AssetBundleManager.singleton.LoadPrefabs(prefab);
        EmitAnimator component = obj.GetComponent<EmitAnimator>();
        component.transform.position = start;
        component.target = end;
        return component;
    }

    /// <summary>
    /// Create EmitAnimation
    /// </summary>
    /// <param name="prefab">Prefab name.</param>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
    /// <returns>EmitAnimator.</returns>
    public static EmitAnimator Create(GameObject prefab, Vector3 start, Vector3 end)
    {
        GameObject obj = Instantiate(prefab);
        EmitAnimator component = obj.GetComponent<EmitAnimator>();
        component.transform.position = start;
        component.target = end;
        return component;
    }

    public static EmitAnimator CreateBundle(string prefab, Vector3 start, Vector3 end)
    {
        GameObject obj = Instantiate(AssetBundleManager.singleton.GetAsset<GameObject>(prefab + ".prefab"));
        EmitAnimator component = obj.GetComponent<EmitAnimator>();
        component.transform.position = start;
        component.target = end;
        return component;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    IEnumerator Start()
    {
        long period = Util.Tick;
        GameObject[] emitObjs = new GameObject[Counter];

        if (this.aniType == EmitType.SPREAD)
        {
            for (int i = 0; i < Counter; i++)
            {
                emitObjs[i] = Instantiate(emitObj, transform, false);

                // 数が多い場合にはフレーム分散させる
                if ((Util.Tick - period) > 100)
                {
                    // period is reset on each yield, so the 100-unit budget in Util.Tick applies
                    // per frame.
                    period = Util.Tick;
                    yield return null;
                }
            }

            yield return null;

            if (startEffect != null)
                AssetBundleManager.singleton.CopyPrefabs(startEffect, transform);

            for (int i = 0; i < Counter; i++)
            {
                // Here spreadSize is the scatter radius; in DIRECT it sets how far the curve's
                // control point is jittered.
                Vector2 delta = Random.insideUnitCircle * spreadSize;
                float currentSpreadTime = Random.Range(this.spreadTime[0], this.spreadTime[1]);

                emitObjs[i].GetComponent<Animator>().speed = Random.Range(0.7f, 1.8f);

                // The flight starts after 80% of this copy's spread time, so it overlaps the
                // scatter: with a spread time of 0.6 the move to target begins at 0.48 and lasts
                // moveTime while the copy shrinks to 0.4 scale.
                emitObjs[i].AddTween(
                    new TweenRotate(0, 0, Random.Range(rotateAngle[0], rotateAngle[1]), 6),
                    new TweenMoveTo(new Vector3(delta.x, delta.y, 0), currentSpreadTime, Tween.easeOutSine),
                    new TweenDelay(currentSpreadTime * 0.8f).Next(new TweenMove(target, this.moveTime, Tween.easeInSine),
                                               new TweenScale(Vector3.one * 0.4f, this.moveTime, Tween.easeInSine).EndEvent(() => {
                                                   // Tween.currentGameObject is read inside the end
                                                   // callback to place the effect and to destroy the
                                                   // copy that finished.
                                                   if (this.endEffect != null) {
                                                       GameObject newEndEffect = AssetBundleManager.singleton.CopyPrefabs(endEffect, transform);
                                                       newEndEffect.transform.position = Tween.currentGameObject.transform.position;
                                                   }
                                                    Destroy(Tween.currentGameObject);
                                                })
                                              ));
            }
        }
        else if (this.aniType == EmitType.DIRECT)
        {
            for (int i = 0; i < Counter; i++)
            {
                emitObjs[i] = Instantiate(emitObj, transform, false);

                // 数が多い場合にはフレーム分散させる
                if ((Util.Tick - period) > 100)
                {
                    period = Util.Tick;
                    yield return null;
                }

                Vector2 delta = Random.insideUnitCircle * spreadSize;

                emitObjs[i].GetComponent<Animator>().speed = Random.Range(0.7f, 1.8f);

                // The copy starts at zero scale; the chain below snaps it to 0.3, grows it to 1
                // over half of moveTime and shrinks it back to 0.3 over the other half.
                emitObjs[i].transform.localScale = Vector3.zero;
                // After a random delay from holdTime, the copy rotates and follows a curve whose
                // control point is halfway between the emitter and target, offset by a random
                // point within spreadSize; transform.position is read when the tween is built.
                emitObjs[i].AddTween(
                    new TweenDelay(Range(holdTime)).Next(
                        new TweenRotate(0, 0, Random.Range(rotateAngle[0], rotateAngle[1]), moveTime),
                        new TweenBezier(target, (target+transform.position)/2+new Vector3(delta.x, delta.y, 0), moveTime,null),
                        new TweenScale(Vector3.one * 0.3f, 0, Tween.easeOutCubic).Next(
                            new TweenScale(Vector3.one, moveTime / 2, Tween.easeOutCubic).Next(
                                new TweenScale(Vector3.one * 0.3f, moveTime / 2, Tween.easeInCubic).EndEvent(() => {
                                    if (this.endEffect != null) {
                                        GameObject newEndEffect = AssetBundleManager.singleton.CopyPrefabs(endEffect, transform);
                                        newEndEffect.transform.position = Tween.currentGameObject.transform.position;
                                    }
                                    Destroy(Tween.currentGameObject);
                                })
                            )
                        )
                    ).EndEvent(()=> {
                        // In this mode each copy's chain carries its own copy of startEffect,
                        // while SPREAD copies startEffect once.
                        if (this.startEffect != null)
                            AssetBundleManager.singleton.CopyPrefabs(startEffect, transform);
                    })
                );
            }
        }

        // The delay adds the longest scatter, the longest hold, one flight and 0.4 s, and the
        // copies are children, so any copies still alive are destroyed with the emitter. With the
        // defaults this is 0.8 + 1.2 + moveTime + 0.4, e.g. 3.4 s for a moveTime of 1.
        DestroyObject(gameObject, spreadTime[1] + holdTime[1] + moveTime + 0.4f);
    }

    /// <summary>
    /// Uniform pick between r[0] and r[1]; the array needs at least two entries.
    /// </summary>
    float Range(float[] r)
    {
        return Random.Range(r[0], r[1]);
    }
}
