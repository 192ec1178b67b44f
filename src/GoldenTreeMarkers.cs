/*
 * Shows a row of markers as a count: SetLevel hides all, then turns on the first level of them, so
 * level 2 lights markers 0 and 1.
 */
using UnityEngine;

public class GoldenTreeMarkers : MonoBehaviour
{
    [SerializeField] GameObject[] m_MyMarkers;

    int Level;

    void DeactiveAll()
    {
        for(int i = 0; i < m_MyMarkers.Length; i++)
        {
            m_MyMarkers[i].SetActive(false);
        }
    }
    public void SetLevel(int level)
    {
        DeactiveAll();
        for (int i = 0; i < m_MyMarkers.Length; i++)
        {
            if(level > i)
            {
                m_MyMarkers[i].SetActive(true);
            }
        }
    }
}
