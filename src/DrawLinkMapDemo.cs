using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrawLinkMapDemo : MonoBehaviour
{
    public LineRenderer line;
    int[,] linkMap = new int[,]
    {
        {1,0,1,0,1},
        {1,1,1,1,1},
        {0,1,0,1,0},
    };

    public float progressiveTime = 1f;
    float width = 2.475f;
    float height = 1.71f;

    // Start is called before the first frame update
    public void Start()
    {
        List<Vector2> links = DrawLinkMap.GetLinkLine(linkMap);
        for (int i = 0; i < links.Count; i++)
        {
            // Grid units become screen positions.
            links[i] = new Vector2(links[i].x * width, links[i].y * height);
        }
        StartCoroutine(DrawLine(line, links));
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            line.positionCount = 0;
            Start();
        }
    }

    IEnumerator DrawLine(LineRenderer render, List<Vector2> dots)
    {
        float currentTime = 0f;

        while (progressiveTime > currentTime)
        {
            currentTime += Time.deltaTime;

            // Fraction of elapsed time mapped onto dot count; with 10 dots at 0.35 of
            // progressiveTime this gives 3.5, so index 3, lerp 0.5, len 4.
            float progressive = (currentTime / progressiveTime) * dots.Count;

            int index = (int)progressive;

            float lerp = progressive - index;

            int len = Mathf.Min(Mathf.CeilToInt(progressive), dots.Count);

            // One slot beyond the fixed dots holds the partial point moving toward the next dot.
            render.positionCount = len + 1;

            for (int i = 0; i < len; i++)
            {
                render.SetPosition(i, new Vector2(dots[i].x, dots[i].y));
            }

            if (lerp != 0f)
            {
                var next = GetNext(dots, index, lerp);
                render.SetPosition(len, next);
            }

            yield return null;

        }
    }

    Vector3 GetNext(List<Vector2> list, int index, float progressive)
    {
        // With no following dot, the tip stays on the last dot.
        if (index + 1 >= list.Count)
        {
            return list[list.Count - 1];
        }
        else
        {
            return list[index] + (list[index + 1] - list[index]) * progressive;
        }
    }
}
