/*
 * Draws winning pay lines over the reels. InitLines must store the per-line bitmaps before
 * DrawPayLine runs. Each DrawPayLine clones the line prefab, places one point per reel at the
 * marked symbol plus one end point on each side, and adds bamboo edge pieces at both ends. It also
 * spawns a water line through the same points, shifted WaterDepth along negative z.
 * StopShowPayline destroys every drawn line and water line at once, whatever line number it is
 * given.
 */
using System.Collections.Generic;
using UnityEngine;

public class GreatFortunePondPayLineManager : Singleton<GreatFortunePondPayLineManager>
{
    public enum DrawType
    {
        STATIC,
        TRAIL,
        DRAW
    }
    int[][][] m_Bitmap;
    List<GameObject> m_MyLinesObject = new List<GameObject>();
    List<GameObject> m_MyWaterLinesObject = new List<GameObject>();
    [SerializeField]
    GameObject LineObject;
    [SerializeField]
    GameObject WaterLinePrefab;
    GameObject TrailObject;
    List<LineRenderer> m_MyLines = new List<LineRenderer>();

    [SerializeField]
    GameObject[] BambooEdges;

    [SerializeField]
    float LineWidth = 0.1f;
    [SerializeField]
    float EdgeDepth = 1;
    [SerializeField]
    float WaterDepth = 2;

    [SerializeField]
    Material m_BambooMaterial;
    [SerializeField]
    Material m_TrailMaterial;

    [SerializeField]
    int TypeOfDraw;
    public void InitLines(int[][][] bitmap)
    {
        m_Bitmap = bitmap;
    }

    public bool ExistPayLine()
    {
        return m_Bitmap == null;
    }

    public void DrawPayLine(int linenum)
    {
        // The point count is set on the prefab before cloning so each clone gets rowNum + 2
        // points. SetPosition writes reel column i to index i + 1, the left end to 0 and the right
        // end to rowNum + 1.
        LineObject.GetComponent<LineRenderer>().positionCount = BaseSlotMachine.a.rowNum + 2;

        m_MyLinesObject.Add(Instantiate(LineObject, transform));
        m_MyLines.Add(m_MyLinesObject[m_MyLinesObject.Count - 1].GetComponent<LineRenderer>());
        // SetPosition writes into the last entry of m_MyLines, so the clone has to be added before
        // this call.
        SetPosition(m_Bitmap[linenum]);
        m_MyLinesObject[m_MyLinesObject.Count - 1].name = "Line" + linenum.ToString();
        m_MyLinesObject[m_MyLinesObject.Count - 1].SetActive(true);
    }

    /// <summary>
    /// Each bitmap row is one reel. The first positive entry gives j, and symbols[j + 1] supplies
    /// the point; for example, row [0,1,0] gives j 1 and uses symbols[2].
    /// </summary>
    void SetPosition(int[][] bitmap)
    {

        List<Vector3> WayPoints = new List<Vector3>();
        for (int i = 0; i < bitmap.Length; i++)
        {
            int j = 0;
            for (; j < bitmap[i].Length; j++)
            {
                if (bitmap[i][j] > 0)
                    break;
            }

            // 라인 꼭짓점
            Vector3 pos = new Vector3(BaseSlotMachine.a.reels[i].symbols[j + 1].transform.position.x,
            BaseSlotMachine.a.reels[i].symbols[j + 1].transform.position.y, transform.localPosition.z);
            // The edge position uses the manager's world z, while the line point above uses its
            // local z.
            Vector3 BambooEdgePos = new Vector3(BaseSlotMachine.a.reels[i].symbols[j + 1].transform.position.x,
            BaseSlotMachine.a.reels[i].symbols[j + 1].transform.position.y, transform.position.z);

            m_MyLines[m_MyLines.Count-1].SetPosition(i + 1, pos);
            // 물결 꼭짓점

            WayPoints.Add(pos + Vector3.forward * -WaterDepth);

            // The first reel also adds a left end half a column width to the left, inserted at the
            // front of the waypoints so the water starts there.
            if (i == 0)
            {
                m_MyLines[m_MyLines.Count - 1].SetPosition(0, pos + Vector3.left * BaseSlotMachine.a.widthInterval / 2 );
                WayPoints.Insert(0, pos + Vector3.left * (BaseSlotMachine.a.widthInterval / 2) + Vector3.forward * (-WaterDepth));
                GameObject edge = Instantiate(BambooEdges[0], BambooEdgePos + Vector3.left * BaseSlotMachine.a.widthInterval / 2 + Vector3.forward * -EdgeDepth,
                Quaternion.Euler(0, 0, 0), m_MyLines[m_MyLines.Count - 1].transform);
            }
            else if (i == bitmap.Length - 1)
            {
                // The right end lies 1.5 column widths plus 0.1 past the last reel; for example,
                // widthInterval 2 gives 3.1.
                m_MyLines[m_MyLines.Count - 1].SetPosition(BaseSlotMachine.a.rowNum + 1, pos + Vector3.right * (BaseSlotMachine.a.widthInterval / 2 + BaseSlotMachine.a.widthInterval + 0.1f));
                WayPoints.Add(pos + Vector3.right * (BaseSlotMachine.a.widthInterval / 2 + BaseSlotMachine.a.widthInterval + 0.1f) + Vector3.forward * (-WaterDepth));
                GameObject edge = Instantiate(BambooEdges[1], BambooEdgePos + Vector3.right * (BaseSlotMachine.a.widthInterval / 2 + BaseSlotMachine.a.widthInterval + 0.1f) + Vector3.forward * -EdgeDepth
                , Quaternion.Euler(0, 0, 0), m_MyLines[m_MyLines.Count - 1].transform);

            }

        }

        {// 물결 그리기
            // One water line is made per pay line, fed the waypoints in the same order as the line
            // points.
            GameObject wateline = Instantiate(WaterLinePrefab, transform);
            wateline.GetComponent<GreatFortunePondPayLineWater>().SetWaypoints(WayPoints);
            m_MyWaterLinesObject.Add(wateline);
        }

    }

    public void StopShowPayline(int linenum)
    {
        // Clears every drawn line, so the linenum argument is not used. The bamboo edges are
        // children of the line objects and are destroyed with them.
        for (int i = m_MyLinesObject.Count - 1; i >= 0; --i)
        {
            Destroy(m_MyLinesObject[i]);
        }
        for (int i = m_MyWaterLinesObject.Count-1; i >=0; --i)
        {
            Destroy(m_MyWaterLinesObject[i]);
        }
        m_MyLinesObject.Clear();
        m_MyWaterLinesObject.Clear();
    }

    public void ShowWater()
    {
        StartCoroutine(DoWater());
    }

    /// <summary>
    /// Waits one frame and then ends.
    /// </summary>
    System.Collections.IEnumerator DoWater()
    {
        yield return null;
    }
}
