/*
 * Wild overlay whose child objects each show one stage, with currType recording the stage that
 * PlayPrize and StopPrize branch on. It moves from Normal through Lock to Life2 after 0.7 s, then
 * from Life2 through a change animation to Life1 after 1.5 s. From Life1 it either starts a plain
 * destroy or, after SetWildTypeToDestroy and UnLockMulti, becomes an x2, x3 or x5 multiplier with
 * its own destroy animation and end step. Removal goes through DeActiveAll, which destroys the
 * object and clears its slot in the layer manager's wildSymbols using wildIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RWWildSymbol : MonoBehaviour
{
    public enum WILD_TYPE
    {
        /// <summary>
        /// Initial value; PlayPrize and StopPrize do nothing for it or for
        /// WILD_LOCK_LIFE1_TO_DESTROY.
        /// </summary>
        WILD_NONE = -1,
        WILD_NORMAL,

        WILD_LOCK_NEW,
        WILD_LOCK_LIFE2_TO_LIFE1,
        WILD_LOCK_LIFE1_TO_DESTROY,

        WILD_LOCK_DESTROY_X2,
        WILD_LOCK_DESTROY_X3,
        WILD_LOCK_DESTROY_X5
    }

    public WILD_TYPE currType = WILD_TYPE.WILD_NONE;

    [SerializeField] GameObject wildSymbolNormal;
    [SerializeField] GameObject wildSymbolNormalPrize;
    [SerializeField] GameObject wildSymbolLock;
    [SerializeField] GameObject wildSymbolLife2;
    [SerializeField] GameObject wildSymbolPrizeLife2;
    [SerializeField] GameObject wildSymbolLifeChangeAni;
    [SerializeField] GameObject wildSymbolLifeChangeFireAni;
    [SerializeField] GameObject wildSymbolLife1;
    [SerializeField] GameObject wildSymbolPrizeLife1;
    [SerializeField] GameObject wildSymbolDestroy;
    [SerializeField] GameObject wildSymbolDestroyX2Pre;
    [SerializeField] GameObject wildSymbolDestroyX3Pre;
    [SerializeField] GameObject wildSymbolDestroyX5Pre;
    [SerializeField] GameObject wildSymbolDestroyX2;
    [SerializeField] GameObject wildSymbolDestroyX3;
    [SerializeField] GameObject wildSymbolDestroyX5;
    [SerializeField] GameObject wildSymbolDestroyX2Prize;
    [SerializeField] GameObject wildSymbolDestroyX3Prize;
    [SerializeField] GameObject wildSymbolDestroyX5Prize;
    [SerializeField] GameObject wildSymbolDestroyAniX2;
    [SerializeField] GameObject wildSymbolDestroyAniX3;
    [SerializeField] GameObject wildSymbolDestroyAniX5;


    /// <summary>
    /// Cell index 0..14 in RWWildLayerManager.wildSymbols; DeActiveAll relies on it matching the
    /// slot that holds this object.
    /// </summary>
    public int wildIndex;


    public void SetWildFire(int row)
    {
        float setY = 0;
        float ADDT = 2.7f;
        // Rows 1 to 3 place the fire animation one heightInterval lower, level or higher, plus
        // 2.7; for example, row 3 with heightInterval 2 and y 0 gives 4.7. Any other row leaves
        // setY at 0, so y becomes 0.
        switch (row)
        {
            case 1:
                setY = wildSymbolLifeChangeFireAni.transform.position.y - Singleton<BaseSlotMachine>.Instance.heightInterval + ADDT;
                break;
            case 2:
                setY = wildSymbolLifeChangeFireAni.transform.position.y + ADDT;
                break;
            case 3:
                setY = wildSymbolLifeChangeFireAni.transform.position.y + Singleton<BaseSlotMachine>.Instance.heightInterval + ADDT;
                break;
        }

        wildSymbolLifeChangeFireAni.transform.position = new Vector3(wildSymbolLifeChangeFireAni.transform.position.x,
            setY, wildSymbolLifeChangeFireAni.transform.position.z);
    }

    public void SetWildTypeToDestroy(int type) //101 ~ 103
    {
        // Values other than 101, 102 and 103 leave currType unchanged.
        switch (type)
        {
            case 101:
                currType = WILD_TYPE.WILD_LOCK_DESTROY_X2;
                break;
            case 102:
                currType = WILD_TYPE.WILD_LOCK_DESTROY_X3;
                break;
            case 103:
                currType = WILD_TYPE.WILD_LOCK_DESTROY_X5;
                break;
        }
    }

    public void UnLockMulti()
    {
        // Each multiplier case hides Life1 and its prize visual and shows the matching Pre object;
        // the hidden Life1 is what makes CanDestroyMulti false afterwards.
        switch (currType)
        {
            case WILD_TYPE.WILD_LOCK_DESTROY_X2:
                wildSymbolLife1.SetActive(false);
                wildSymbolPrizeLife1.SetActive(false);
                wildSymbolDestroyX2Pre.SetActive(true);
                break;
            case WILD_TYPE.WILD_LOCK_DESTROY_X3:
                wildSymbolLife1.SetActive(false);
                wildSymbolPrizeLife1.SetActive(false);
                wildSymbolDestroyX3Pre.SetActive(true);
                break;
            case WILD_TYPE.WILD_LOCK_DESTROY_X5:
                wildSymbolLife1.SetActive(false);
                wildSymbolPrizeLife1.SetActive(false);
                wildSymbolDestroyX5Pre.SetActive(true);
                break;
        }

        // Played for every currType, including types with no case above.
        BaseSlotManager.Instance.CameraAnimation("s02_camera_sym_wild_multi");
    }

    public void ChangeNormalToLife2()
    {
        wildSymbolNormal.SetActive(false);
        wildSymbolLock.SetActive(true);
        // Invoke calls by method name, and currType stays unchanged during these 0.7 s, so
        // PlayPrize in that window uses the old stage.
        Invoke("ChangeNormalToLife2ByType", 0.7f);
    }

    public void ChangeNormalToLife2ByType()
    {
        wildSymbolLock.SetActive(false);
        currType = WILD_TYPE.WILD_LOCK_NEW;
        wildSymbolLife2.SetActive(true);
    }

    public void ChangeLife2ToLife1()
    {
        wildSymbolNormal.SetActive(false);
        wildSymbolLock.SetActive(false);
        wildSymbolLife2.SetActive(false);
        wildSymbolLifeChangeAni.SetActive(true);
        wildSymbolLifeChangeFireAni.SetActive(true); 
        // The type becomes LIFE2_TO_LIFE1 only when the delayed step runs 1.5 s later.
        Invoke("ChangeLife2ToLife1ByType", 1.5f);
    }

    public void ChangeLife2ToLife1ByType()
    {
        wildSymbolLifeChangeAni.SetActive(false);
        wildSymbolLifeChangeFireAni.SetActive(false);
        currType = WILD_TYPE.WILD_LOCK_LIFE2_TO_LIFE1;
        wildSymbolLife1.SetActive(true);
    }



    public void ChangeLife1ToDestroyStart()
    {
        wildSymbolLife1.SetActive(false);
        wildSymbolDestroy.SetActive(true);
        // No prize or stop visual is defined for this type.
        currType = WILD_TYPE.WILD_LOCK_LIFE1_TO_DESTROY;
    }

    public void ChangeLife1ToDestroyEnd()
    {
        wildSymbolDestroy.SetActive(false);
        DeActiveAll();
    }

    public bool CanDestroyMulti()
    {
        // The layer manager uses this to choose a plain destroy over a multiplier animation.
        return wildSymbolLife1.activeSelf;
    }

    public void ChangeLife1ToDestroyX2Ani()
    {
        // Hides every x2 stage, whichever one is showing, before the destroy animation starts; the
        // x3 and x5 versions do the same for their own objects.
        wildSymbolLife1.SetActive(false);
        wildSymbolPrizeLife1.SetActive(false);
        wildSymbolDestroyX2.SetActive(false);
        wildSymbolDestroyX2Pre.SetActive(false);
        wildSymbolDestroyX2Prize.SetActive(false);
        wildSymbolDestroyAniX2.SetActive(true);
    }

    public void ChangeLife1ToDestroyX2End()
    {
        wildSymbolDestroyAniX2.SetActive(false);
        DeActiveAll();
    }

    public void ChangeLife1ToDestroyX3Ani()
    {
        wildSymbolLife1.SetActive(false);
        wildSymbolPrizeLife1.SetActive(false);
        wildSymbolDestroyX3.SetActive(false);
        wildSymbolDestroyX3Pre.SetActive(false);
        wildSymbolDestroyX3Prize.SetActive(false);
        wildSymbolDestroyAniX3.SetActive(true);
    }

    public void ChangeLife1ToDestroyX3End()
    {
        wildSymbolDestroyAniX3.SetActive(false);
        DeActiveAll();
    }

    public void ChangeLife1ToDestroyX5Ani()
    {
        wildSymbolLife1.SetActive(false);
        wildSymbolPrizeLife1.SetActive(false);
        wildSymbolDestroyX5.SetActive(false);
        wildSymbolDestroyX5Pre.SetActive(false);
        wildSymbolDestroyX5Prize.SetActive(false);
        wildSymbolDestroyAniX5.SetActive(true);
    }

    public void ChangeLife1ToDestroyX5End()
    {
        wildSymbolDestroyAniX5.SetActive(false);
        DeActiveAll();
    }

    public void PlayPrize()
    {
        if (currType == WILD_TYPE.WILD_NORMAL)
        {
            wildSymbolNormal.SetActive(false);
            wildSymbolNormalPrize.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_NEW)
        {
            wildSymbolLife2.SetActive(false);
            wildSymbolPrizeLife2.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_LIFE2_TO_LIFE1)
        {
            wildSymbolLife1.SetActive(false);
            wildSymbolPrizeLife1.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_DESTROY_X2)
        {
            // Destroy types also hide Life1 and the Pre object, which can still be showing after
            // UnLockMulti.
            wildSymbolLife1.SetActive(false);
            wildSymbolDestroyX2Pre.SetActive(false);
            wildSymbolDestroyX2Prize.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_DESTROY_X3)
        {
            wildSymbolLife1.SetActive(false);
            wildSymbolDestroyX3Pre.SetActive(false);
            wildSymbolDestroyX3Prize.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_DESTROY_X5)
        {
            wildSymbolLife1.SetActive(false);
            wildSymbolDestroyX5Pre.SetActive(false);
            wildSymbolDestroyX5Prize.SetActive(true);
        }
    }

    public void StopPrize()
    {
        if (currType == WILD_TYPE.WILD_NORMAL)
        {
            wildSymbolNormalPrize.SetActive(false);
            wildSymbolNormal.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_NEW)
        {
            wildSymbolPrizeLife2.SetActive(false);
            wildSymbolLife2.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_LIFE2_TO_LIFE1)
        {
            wildSymbolPrizeLife1.SetActive(false);
            wildSymbolLife1.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_DESTROY_X2)
        {
            // Stopping a multiplier prize settles on the plain X object, not back on Pre.
            wildSymbolDestroyX2Prize.SetActive(false);
            wildSymbolDestroyX2.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_DESTROY_X3)
        {
            wildSymbolDestroyX3Prize.SetActive(false);
            wildSymbolDestroyX3.SetActive(true);
        }
        else if (currType == WILD_TYPE.WILD_LOCK_DESTROY_X5)
        {
            wildSymbolDestroyX5Prize.SetActive(false);
            wildSymbolDestroyX5.SetActive(true);
        }
    }

    public void EndOfFreeSpin()
    {
        StartCoroutine(EndOfFeeSpin2());
    }

    IEnumerator EndOfFeeSpin2()
    {
        // Hides every child, wildSymbolDestroy included, and then shows that one alone for 0.67 s.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        wildSymbolDestroy.SetActive(true);

        yield return new WaitForSeconds(0.67f);

        DeActiveAll();

        yield return null;
    }

    public void DeActiveAll()
    {
        // Destroys the object through the manager's slot for wildIndex and nulls the slot at once;
        // Unity defers the actual destruction to the end of the frame.
        Destroy(RWWildLayerManager.instance.wildSymbols[wildIndex].gameObject);
        RWWildLayerManager.instance.wildSymbols[wildIndex] = null;
    }
}
