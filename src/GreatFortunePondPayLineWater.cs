/*
 * Animates a water line that grows along a list of waypoints. SetWaypoints is the entry point. It
 * sets up the LineRenderer, derives Speed so the whole path takes TotalTime seconds, and starts
 * two coroutines. DoWater adds one renderer point per waypoint and moves its end toward the target
 * each frame, while ChangeOffset keeps scrolling the material texture without end.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GreatFortunePondPayLineWater : MonoBehaviour
{
    List<Vector3> m_WayPoints;
    [SerializeField]
    Material m_WaterMaterial;
    Material m_WaterMaterialNow;
    LineRenderer m_WaterlineRenderer;
    [SerializeField]
    float m_Width = 1;

    float m_TotalDistance;
    public float TotalTime = 1.6f;
    public float Speed = 1f;
    float distance;
    Vector3 NowPos;
    Vector3 TargetPos;
    public float offsetSpeed = 1f;
    public void SetWaypoints(List<Vector3> points)
    {
        m_WayPoints = points;

        m_WaterlineRenderer = gameObject.GetComponent<LineRenderer>();
        m_WaterlineRenderer.positionCount = 2;
        m_WaterlineRenderer.textureMode = LineTextureMode.Tile;
        if (m_WaterMaterial != null)
        {
            m_WaterlineRenderer.material = m_WaterMaterial;
            // Reading material gives the renderer its own material instance, so scrolling its
            // offset leaves the assigned asset unchanged.
            m_WaterMaterialNow = m_WaterlineRenderer.material;
        }

        ChangeSpeed();
        StartCoroutine(DoWater());
        StartCoroutine(ChangeOffset());
    }

    IEnumerator DoWater()
    {
        NowPos = m_WayPoints[0];
        m_WaterlineRenderer.SetPosition(0, NowPos);
        for (int i = 1; i < m_WayPoints.Count; ++i)
        {
            m_WaterlineRenderer.positionCount = i + 1;
            m_WaterlineRenderer.SetPosition(i, NowPos);
            m_WaterlineRenderer.startWidth = m_Width;
            m_WaterlineRenderer.endWidth = m_Width;

            TargetPos = m_WayPoints[i];

            while (true)
            {
                // Moves Speed units per second straight toward the target, scaled by the frame
                // time.
                NowPos += (TargetPos - NowPos).normalized * Speed * Time.deltaTime;

                // A segment ends only once x passes the target, so this depends on each waypoint
                // lying to the right of the one before it.
                if (NowPos.x > TargetPos.x)
                {
                    NowPos = TargetPos;
                    m_WaterlineRenderer.SetPosition(i, TargetPos);
                    break;
                }
                else
                {
                    m_WaterlineRenderer.SetPosition(i, NowPos);
                    yield return null;
                }
            }
        }

    }

    IEnumerator ChangeOffset()
    {
        float offset = 0;
        while (true)
        {
            offset -= offsetSpeed * Time.deltaTime;
            // The offset keeps decreasing, which moves the tiled texture along the line every
            // frame.
            m_WaterMaterialNow.mainTextureOffset = new Vector2(offset, 0);
            yield return null;
        }
    }

    void ChangeSpeed()
    {
        // m_TotalDistance adds to its current value, so this runs once per instance, through
        // SetWaypoints.
        for (int i = 1; i < m_WayPoints.Count; ++i)
        {
            m_TotalDistance += Vector3.Distance(m_WayPoints[i - 1], m_WayPoints[i]);
        }
        // For example, a path of 8 units with TotalTime 1.6 gives Speed 5.
        Speed = m_TotalDistance / TotalTime;

    }
}
