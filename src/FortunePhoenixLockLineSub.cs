/*
 * Animates one lock sub-line: InitSubLine stores the points and duration, then starts a coroutine
 * that grows this object's LineRenderer toward the last point each frame, with GetNext placing the
 * moving tip between two points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FortunePhoenixLockLineSub : MonoBehaviour
{
    private List<Vector2> Dots;
    float progressiveTime = 1;
    public void InitSubLine(List<Vector2> dots, float time)
    {
        Dots = dots;
        progressiveTime = time;

        // Requires a LineRenderer on this same GameObject.
        LineRenderer render = GetComponent<LineRenderer>();
        StartCoroutine(DrawLine(render, Dots));
    }
    IEnumerator DrawLine(LineRenderer render, List<Vector2> dots)
    {
        float currentTime = 0f;
        // The loop stops once elapsed time passes progressiveTime, and on that last frame progress
        // is clamped to the final point.
        while (progressiveTime > currentTime)
        {
            currentTime += Time.deltaTime;
            float progressive = currentTime / progressiveTime;
            // Progress goes from 0 up to the last index (Count - 1); with 3 dots at 0.5 this gives
            // 1.
            progressive = progressive > 1 ? dots.Count - 1 : progressive * (dots.Count - 1);
            int index = (int)progressive;
            float currnetProgress = progressive - index;
            // At 0.75 of the time with three dots, progressive is 1.5, so index is 1, the fraction
            // is 0.5 and lastIndex is 2; points 0 and 1 are set, and point 2 is the midpoint of
            // dots 1 and 2.
            int lastIndex = Mathf.CeilToInt(progressive);
            render.positionCount = lastIndex + 1;
            for (int i = 0; i < lastIndex; i++)
            {
                render.SetPosition(i, new Vector2(dots[i].x, dots[i].y));
            }
            if (currnetProgress != 0)
            {
                Vector2 next = GetNext(dots, index, currnetProgress);
                render.SetPosition(lastIndex, next);
            }
            else
                render.SetPosition(index, dots[index]);

            yield return null;
        }

    }

    private Vector3 GetNext(List<Vector2> list, int index, float progressive)
    {
        return list[index] + (list[index + 1] - list[index]) * progressive;
    }
    public void Clear()
    {

    }

}
