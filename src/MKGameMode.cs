/*
 * Exposes, through a static instance, the bonus mode plus per-reel peach drop flags and a
 * row-major 3×5 peach hit map.
 */
using UnityEngine;

public class MKGameMode : MonoBehaviour
{
    public static MKGameMode instance;

    public enum EXTRA_BONUS_MODE
    {
        NONE = -1, DIRECT, RETURN
    };

    public EXTRA_BONUS_MODE gameMode;
    public int[] peachDrop;
    public int[] peachHitmap;

    private void Awake()
    {
        instance = this;

        peachDrop = new int[5];
        peachHitmap = new int[15];
    }
}
