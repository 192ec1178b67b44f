/// <summary>
/// Holds the respin count and a nine-entry overlay array that reels and the slot machine share;
/// Overlay returns the live array, and ClearData zeroes both.
/// </summary>
public class DragonBallRespinManager : Singleton<DragonBallRespinManager>
{
    private int m_Respin;
    private int[] m_Overlay = new int[9];

    public int Respin
    {
        get { return m_Respin; }
    }

    public void SetRespin(int respin)
    {
        m_Respin = respin;
    }

    public int[] Overlay
    {
        get { return m_Overlay; }
    }

    public void SetOverlay(int[,] overay)
    {
        // Copies row 0 only, so overay needs at least 9 columns.
        for (int i = 0; i < 9; i++)
        {
            m_Overlay[i] = overay[0, i];
        }
    }

    public void ClearData()
    {
        m_Respin = 0;
        for (int i = 0; i < m_Overlay.Length; i++)
        {
            m_Overlay[i] = 0;
        }
    }
}
