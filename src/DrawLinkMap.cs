/*
 * Works on a grid of 0/1 cells indexed [row, column] and read as (x, y), with y growing downward.
 * GetHole flood-fills outward from three fixed cells and reports each one whose region of 0 cells
 * never reaches the border. GetLinkLine walks around the set cells from the first set cell by a
 * wall-following rule and records every point it reaches. Each static entry point builds a fresh
 * instance and puts the caller's map in linkMap, so traceMap, startPos and drawList hold per-call
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawLinkMap
{
    /// <summary>
    /// Visit marks for IsFindEdgeOpen, shaped like linkMap; GetHole nulls it before each check so
    /// every flood fill starts clean.
    /// </summary>
    int[,] traceMap;
    int[,] linkMap = new int[3, 5]{
        { 1, 0, 1, 0, 1 },
        { 1, 1, 1, 1, 1 },
        { 0, 1, 0, 1, 0 }
    };

    Vector2 startPos = Vector2.zero;
    List<Vector2> drawList = new List<Vector2>();

    bool IsEdge(int x, int y)
    {
        if (x < 0 || x >= linkMap.GetLength(1) || y < 0 || y >= linkMap.GetLength(0)) return true;

        return x == 0 ||
            x == linkMap.GetLength(1) - 1 ||
            y == 0 ||
            y == linkMap.GetLength(0) - 1;
    }

    /// <summary>
    /// Depth-first flood fill over 0 cells: true once any reachable 0 cell lies on the border,
    /// false if 1 cells block every path. The first call only allocates traceMap and leaves its own
    /// cell unmarked; later calls mark a cell before expanding it, so no marked cell is expanded
    /// again.
    /// </summary>
    bool IsFindEdgeOpen(int x, int y)
    {
        if (traceMap == null)
        {
            traceMap = new int[linkMap.GetLength(0), linkMap.GetLength(1)];
        }
        else
        {
            if (traceMap[y, x] == 1) return false;  // 探索済みチェック
            else traceMap[y, x] = 1;
        }

        if (GetTile(x, y)) return false;    //閉じてる

        if (IsEdge(x, y)) return true;  //端っこに居ればもう抜けてる

        //左右上下端っこを探しに行く
        if (IsFindEdgeOpen(x - 1, y)) return true;
        if (IsFindEdgeOpen(x + 1, y)) return true;
        if (IsFindEdgeOpen(x, y - 1)) return true;
        if (IsFindEdgeOpen(x, y + 1)) return true;

        return false;

    }


    /// <summary>
    /// 線で囲ってる穴を場所を割り出す
    /// </summary>
    public static HashSet<Vector2> GetHole(int[,] map)
    {
        DrawLinkMap drawLinkMap = new DrawLinkMap();

        drawLinkMap.linkMap = map;

        HashSet<Vector2> hole = new HashSet<Vector2>();

        // Only these three cells on row 1 are tested. For a 3x5 map ringed by 1s whose middle row
        // is 1,0,0,0,1, cell (1,1) is 0 and off the border, and its fill reaches only (2,1) and
        // (3,1), so all three are added as holes.
        Vector2[] checks = new Vector2[3]
        {
            new Vector2(1,1),
            new Vector2(2,1),
            new Vector2(3,1)
        };

        foreach (var check in checks)
        {
            drawLinkMap.traceMap = null;

            if (drawLinkMap.GetTile(check.x, check.y)) continue;    //作りモノの上ならキャンセル

            bool checkHole = drawLinkMap.IsFindEdgeOpen((int)check.x, (int)check.y);

            if (!checkHole)
            {
                Debug.Log(check);
                hole.Add(check);
            }
        }

        return hole;

    }

    /// <summary>
    /// 線を引くリストを
    /// </summary>
    /// <returns>線を引く座標のリスト</returns>
    public static List<Vector2> GetLinkLine(int[,] map)
    {
        DrawLinkMap drawLinkMap = new DrawLinkMap();

        drawLinkMap.linkMap = map;

        // The walk starts at the first set cell in row-major order, heading +x, and the start is
        // recorded first so that Tracking can tell when it has come back.
        drawLinkMap.startPos = drawLinkMap.GetStartPosition(map);

        drawLinkMap.AddEnqueue(drawLinkMap.startPos);

        drawLinkMap.Tracking(drawLinkMap.startPos, new Vector2(1, 0));

        return drawLinkMap.drawList;
    }

    public static Vector2 GetStatPos(int[,] map)
    {
        DrawLinkMap drawLinkMap = new DrawLinkMap();

        return drawLinkMap.GetStartPosition(map);
    }

    /// <summary>
    /// 再帰処理でloopさせて
    /// </summary>
    /// <param name="vec">現在位置</param>
    /// <param name="d">進行方向</param>
    /// <returns>true==お終い</returns>
    bool Tracking(Vector2 vec, Vector2 d)
    {
        // Stops when the walk is back at the start after at least one step, or at 51 points: the
        // start plus at most 50 steps, since a step is added only while Count is 50 or less.
        if ((drawList.Count > 1 && vec == startPos) || drawList.Count > 50) return true;    //同じstartに戻ったら終わり

        Debug.Log($"{string.Empty}{vec} d={d} {GetTileLeft(vec, d)}/{GetTileRight(vec, d)}");
        // Left-hand rule: turn left if the cell ahead-left is set, else go straight if ahead-right
        // is set, else turn right. From (0,0) heading (1,0), ahead-left samples (0.5,-0.5), which
        // is off the map, and ahead-right samples (0.5,0.5), which is cell (0,0); if that is 1 the
        // walk steps straight to (1,0).
        if (GetTileLeft(vec, d))
        {
            vec += GetLeft(d);
            AddEnqueue(vec);
            return Tracking(vec, GetLeft(d));
        }
        else
        {
            if (GetTileRight(vec, d))
            {
                vec += d;
                AddEnqueue(vec);
                return Tracking(vec, d);
            }
            else
            {
                vec += GetRight(d);
                AddEnqueue(vec);
                return Tracking(vec, GetRight(d));
            }
        }
    }

    void AddEnqueue(Vector2 vec)
    {
        // Row indices grow downward while Unity's y grows upward, so y is negated on output.
        drawList.Add(new Vector2(vec.x, -vec.y));
    }

    bool GetTile(float x, float y)
    {
        // Samples beyond the border read as empty; in-range float samples are truncated to their
        // cell.
        if (x < 0 || x >= linkMap.GetLength(1) || y < 0 || y >= linkMap.GetLength(0)) return false;

        return linkMap[(int)y, (int)x] == 1;
    }

    bool GetTileLeft(Vector2 vec, Vector2 d)
    {
        var left = GetLeft(d) + d;

        return GetTile(vec.x + left.x / 2f, vec.y + left.y / 2f);
    }

    bool GetTileRight(Vector2 vec, Vector2 d)
    {
        var left = GetRight(d) + d;

        return GetTile(vec.x + left.x / 2f, vec.y + left.y / 2f);
    }

    /// <summary>
    /// 進入する場所
    /// </summary>
    Vector2 GetStartPosition(int[,] pointMap)
    {
        for (int j = 0; j < pointMap.GetLength(0); j++)
        {
            for (int i = 0; i < pointMap.GetLength(1); i++)
            {
                if (pointMap[j, i] == 1)
                {
                    return new Vector2(i, j);
                }
            }
        }

        return Vector2.zero;
    }

    Vector2 GetLeft(Vector2 dir)
    {
        if (dir == new Vector2(0, 1)) return Vector2.right;
        if (dir == new Vector2(1, 0)) return Vector2.down;
        if (dir == new Vector2(0, -1)) return Vector2.left;

        return Vector2.up;
    }

    Vector2 GetRight(Vector2 dir)
    {
        if (dir == new Vector2(0, 1)) return Vector2.left;
        if (dir == new Vector2(1, 0)) return Vector2.up;
        if (dir == new Vector2(0, -1)) return Vector2.right;

        return Vector2.down;

    }
}
