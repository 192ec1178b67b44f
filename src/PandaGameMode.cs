/*
 * Exposes, through a static instance set in Awake, the current spin's extra-bonus and speed-reel
 * modes, which the slot manager writes.
 */
using UnityEngine;

public class PandaGameMode : MonoBehaviour
{
    
    public static PandaGameMode instance;

    public enum EXTRA_BONUS_MODE
    {
        NONE = 0,
        DIRECT = 1,
    }

    public enum SPEEDREEL_MODE
    {
        NONE = 0,
        SPEED = 1,
        RETURN = 2,
    }

    public PandaGameMode.EXTRA_BONUS_MODE gameMode;
    public PandaGameMode.SPEEDREEL_MODE speedReelMode;

    void Awake()
    {
        instance = this;
    }
}
