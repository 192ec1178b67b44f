/*
 * Starts a single slot directly for development, without the usual lobby. Awake finds the scene's
 * managers and hides the slot object. Start logs in, records the chosen slot and its embedded
 * path, and loads that slot's asset bundle. When loading completes, it shows the social and
 * profile UI, enables the slot, builds its UI and enters the slot on the server. The server's
 * entry data then fills the room user list and is passed to the slot machine.
 */
using META.Chat;

using Newtonsoft.Json.Linq;





using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;



public class SlotDevControl : Singleton<SlotDevControl>

{

    public int CurrentSlotNumber = 0;



    public GameObject inSlotUI;

    private JToken jData;

    public GameObject baseSlot;


    protected override void Awake()
    {
        // Assigned before base.Awake and before Start, which reads UserInfoManager.instance.
        UserInfoManager.instance = FindObjectOfType<UserInfoManager>();
        base.Awake();
        baseSlot = FindObjectOfType<BaseSlotManager>().gameObject;
        // The slot stays inactive until its asset bundle has finished loading.
        baseSlot.SetActive(false);
    }



    void Start()


    {


        NetworkManager.CreateObject();


        NetworkManager.InitializeLogin(true, false, (b, _j) =>


        {

            // CurrentSlotNumber is matched against SlotInfo.Id, not against a list position.
            var currInfo = SlotInfoData.a.Get(CurrentSlotNumber);

            UserInfoManager.instance.CurrentSlotIndex = CurrentSlotNumber;



            SlotSceneLoader.IsEmbedded = SlotInfoData.a.GetSlotEmbeded(UserInfoManager.instance.CurrentSlotIndex);

            // For index 7 this gives "Slots/slot007/".
            SlotSceneLoader.EmbeddedPath = "Slots/slot" + string.Format("{0:000}", UserInfoManager.instance.CurrentSlotIndex) + "/";


            // The bundle name uses the same three-digit form, for example "slot007"; the progress
            // delegate does nothing.
            Singleton<AssetBundleManager>.a.LoadAssetBundle($"slot{CurrentSlotNumber:000}", currInfo.BundleVersion,

            delegate (float _f)
            {
            },
            delegate (bool __f)
            {
                Social.instance.gameObject.SetActive(true);

                UserInfoManager.instance.EventPopupList = null;

                Profile.instance.gameObject.SetActive(true);

                baseSlot.SetActive(true);

                var instance = BaseSlotUI.Create(BaseSlotManager.a.SlotUIName);

                instance.Show();

                // The entry reply is kept in jData and passed on to the slot machine once the room
                // users are set.
                NetworkManager.EnterSlot(SlotInfoData.a.Get(CurrentSlotNumber).Uuid, false, delegate (JToken j)

                {

                    jData = j;

                    NetworkManager.CreateObject();

                    ChatManager.CreateObject();

                    FacebookManager.CreateObject();



                    var roomUsers = NetworkManager.instance.GetRoomUser();


                    UserInfoManager.instance.SetRoomUserList(roomUsers);

                    Singleton<BaseSlotMachine>.a.HandleEnterSlot(jData);

                });

            });


        });


    }

}
