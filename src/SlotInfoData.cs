/*
 * Lazily created singleton that answers slot lookups by id, uuid or list position, all read from
 * UserInfoManager.instance.SlotInfoList.
 */
using PRIVORA.Data;

using System.Linq;

using UnityEngine;

public class SlotInfoData : ScriptableObject
{
    static SlotInfoData _instance;
    public static SlotInfoData a
    {
        get
        {
            // Created on first access and kept across scene loads.
            if (_instance == null)
            {
                _instance = SlotInfoData.CreateInstance<SlotInfoData>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
    public static SlotInfoData instance { get { return a; } }

    public SlotInfo Get(int slotId)
    {
        return UserInfoManager.instance.SlotInfoList.Find(s => s.Id == slotId);
    }

    public SlotInfo Get(string uuid)
    {
        // Treats list position plus one as the Id: a uuid at position 2 looks up Id 3, and an
        // unknown uuid looks up Id 0.
        return Get(GetSlotNumFromUUID(uuid) + 1);
    }

    public int GetPositionByID(int id)
    {
        for (int i = 0; i < UserInfoManager.instance.SlotInfoList.Count; i++)
        {
            if (id == UserInfoManager.instance.SlotInfoList[i].Id)
            {
                return i;
            }
        }

        // A missing id gives the same result as the first entry.
        return 0;
    }

    public int GetSlotNumFromUUID(string str)
    {
        for (int i = 0; i < UserInfoManager.instance.SlotInfoList.Count; i++)
            if (UserInfoManager.instance.SlotInfoList[i].Uuid == str) return i;

        return -1;
    }

    public bool GetSlotEmbeded(int index)
    {
        // First throws InvalidOperationException when no Id matches, whereas Get returns null.
        return UserInfoManager.instance.SlotInfoList.First(t => t.Id == index).IsEmbeded;
    }
}
