/*
 * Plays the cake's animator states by name, built as the AnimType name plus "_" plus the level.
 * SetLevel clamps the level to MAXLEVEL. It picks LevelUp over Charge by comparing against the
 * last level that was played.
 */
using UnityEngine;

public class FortuneLanternFestivalPickCake : Singleton<FortuneLanternFestivalPickCake>
{
    [SerializeField]
    private Animator m_CakeAnim;

    public enum AnimType
    {
        Idle = 0,
        Charge,
        Action,
        LevelUp,
    }

    public readonly int MAXLEVEL = 9;

    public int CakeLevel = 0;
    private int m_PreLevel = 0;


    private string m_AnimTrigger;


    public void Start()
    {
        ResetLevel();
    }

    public void ResetLevel()
    {
        CakeLevel = 0;
        m_PreLevel = 0;
        DoAnimation(AnimType.Idle);
    }

    public void DoAnimation(AnimType anim)
    {                
        // For example, Charge at level 4 plays "Charge_4"; the level played is also remembered so
        // the next SetLevel can compare against it.
        m_CakeAnim.Play(anim.ToString() + "_" + CakeLevel.ToString());
        m_PreLevel = CakeLevel;
    }

    private bool increaseLevel(int level)
    {
        // This checks the unclamped level. From level 2, a new level of 3 plays "LevelUp_3",
        // repeating 3 plays "Charge_3", and 12 clamps to 9 but plays "Charge_9".
        return m_PreLevel < level && !(level > MAXLEVEL);
    }

    public void SetLevel(int level)
    {
        CakeLevel = level;        
        if (CakeLevel > MAXLEVEL)
        {
            CakeLevel = MAXLEVEL;
        }
        if (increaseLevel(level))
        {
            DoAnimation(AnimType.LevelUp);
        }
        else
        {
            DoAnimation(AnimType.Charge);
        }

    }

    public void ShowPickMode()
    {        
        DoAnimation(AnimType.Action);
    }
}
