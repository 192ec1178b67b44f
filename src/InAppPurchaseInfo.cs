/*
 * Data for one in-app purchase item: its name, a numeric ItemType code and the cosumable field.
 */
using UnityEngine;

public class InAppPurchaseInfo
{
    public enum ItemType
    {
        UNKNOWN = -1,
        BUY = 1,
        FIRST = 3,
        COUPON_BUY = 4,
        SEASON = 5
    }

    public string gp_name = string.Empty;
    public int type = (int)ItemType.BUY;
    public int cosumable;
}
