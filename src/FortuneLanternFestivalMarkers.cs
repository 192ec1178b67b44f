/*
 * Shows a row of marker objects up to a level. SetLevel hides all of them, then turns on the first
 * level markers.
 */
using UnityEngine;

public class FortuneLanternFestivalMarkers : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_MyMarkers;

    private int Level;

    private void DeactiveAll()
    {
        for(int i=0;i< m_MyMarkers.Length; i++)
        {
            m_MyMarkers[i].SetActive(false);
        }
    }

    public void SetLevel(int level)
    {
        DeactiveAll();        
        for (int i = 0; i < m_MyMarkers.Length; i++)
        {
            // For example, level 3 turns on indices 0 to 2; a level of 0 or below shows none, and
            // anything at or above the array length shows all.
            if(level > i)
            {
                m_MyMarkers[i].SetActive(true);
            }
        }
    }    
}
