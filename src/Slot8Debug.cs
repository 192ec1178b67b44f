/*
 * Keeps only the base list, so its single entry is "Normal", with value 0.
 */
using UnityEngine.UI;

public class Slot8Debug : SlotDebug
{
    #region Unity method

    protected override void AddList()
    {
        base.AddList();
    }

    #endregion
}
