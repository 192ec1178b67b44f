/*
 * Shows a row of marker objects as a count: SetLevel(n) turns on the first n and hides the rest,
 * so 0 hides all of them and any n at or above the array length shows all of them.
 */
using UnityEngine;

public class GreatFortuneFirecrackerMarker : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_MyMarkers;

    private int Level;

    private void DeactiveAll()
    {
        for (int i = 0; i < m_MyMarkers.Length; i++)
        {
            m_MyMarkers[i].SetActive(false);
        }
    }

    public void SetLevel(int level)
    {
        DeactiveAll();
        for (int i = 0; i < m_MyMarkers.Length; i++)
        {
            if (level > i)
            {
                m_MyMarkers[i].SetActive(true);
            }
        }
    }
}
