// Stand-in of the prefabs the jobs need that are not shipped: what each holds, as the Inspector set it,
// filled into its blank placeholder (StandIn.RegisterPrefab, keyed by the prefab's file name).
using System.Linq;
using UnityEngine;

namespace Player
{
    public static class Prefabs
    {
        public static void Register()
        {
            // ---- slot rooms' players
            // The profile card's friend button faces (UICommon_Profile shows the fourth once a like is sent).
            StandIn.RegisterPrefab("UICommon_Profile", go => SetField(go.GetComponent<UICommon_Profile>(), "imgFriendBtn", new Sprite[4]));
            // The friend button's disappear animator starts in its one state (UICommon_Profile reads its clip's length once shown).
            StandIn.RegisterPrefab("Profile_FriendBtn", go => go.transform.Find("friend_icon_disappear").GetComponent<Animator>().Play("friend_icon_disappear"));
            // ---- special bonus, news, settings, coupon, FAQ, inbox, history and invites
            StandIn.RegisterPrefab("SpecialBonus", go => SetField(go.GetComponent<SpecialBonus>(), "_specialbtnImg", new Sprite[2]));
            StandIn.RegisterPrefab("UIPopup_News", go =>
            {
                var news = go.GetComponent<UIPopup_News>();
                SetField(news, "imgPicture", Parts<UnityEngine.UI.RawImage>(go, "Dialog/Picture", 5));
                SetField(news, "ImgPageCount", Parts<UnityEngine.UI.Image>(go, "Dialog/Page", 5));
                SetField(news, "btnPage", Parts<UnityEngine.UI.Button>(go, "Dialog/PageButton", 5));
            });
            StandIn.RegisterPrefab("UIPopup_LocalSetting", go => go.transform.Find("Dialog/SelectLanguage"));
            StandIn.RegisterPrefab("UIPopup_Coupon", go =>
            {
                // Its animator's controller holds three clips, the apply clip third (UIPopup_Coupon waits for clip 2).
                var animator = go.transform.Find("_aniPopupCoupon").GetComponent<Animator>();
                SetField(go.GetComponent<UIPopup_Coupon>(), "_aniPopupCoupon", animator);
                foreach (var clip in new[] { "UIPopup_Coupon_open", "UIPopup_Coupon_idle", "UIPopup_Coupon_apply" }) { animator.Play(clip); animator.GetCurrentAnimatorClipInfo(0); }
            });
            StandIn.RegisterPrefab("UIPopup_FAQ", go =>
            {
                var scroll = go.transform.Find("_scroll").GetComponent<RenbeVik.InfinityScrollView.InfinityScrollView>();
                scroll.item = Resources.Load<GameObject>("Item_FAQ").GetComponent<Item_FAQ>(); // a prefab: a blank placeholder
                SetField(go.GetComponent<UIPopup_FAQ>(), "_scroll", scroll);
            });
            // The inbox's and the question history's rows.
            StandIn.RegisterPrefab("UIPopup_Inbox", go =>
            {
                var scroll = go.transform.Find("_scrollView").GetComponent<RenbeVik.InfinityScrollView.InfinityScrollView>();
                scroll.item = Resources.Load<GameObject>("Item_Inbox").GetComponent<Item_Inbox>(); // a prefab: a blank placeholder
                SetField(go.GetComponent<UIPopup_Inbox>(), "_scrollView", scroll);
            });
            StandIn.RegisterPrefab("UIPopup_ViewHistory", go =>
            {
                var scroll = go.transform.Find("_scroll").GetComponent<RenbeVik.InfinityScrollView.InfinityScrollView>();
                scroll.item = Resources.Load<GameObject>("Item_ViewHistory").GetComponent<Item_ViewHistory>();
                SetField(go.GetComponent<UIPopup_ViewHistory>(), "_scroll", scroll);
            });
            // The invite list's row, three friends with a check mark each, inside the popup as the picture list's is.
            StandIn.RegisterPrefab("UIPopup_InviteFriend", go =>
            {
                var popup = go.GetComponent<UIPopup_InviteFriend>();
                var row = go.transform.Find("Dialog/ScrollRect/item").GetComponent<Item_InviteFriend>();
                row.gameObject.SetActive(false); // the rows made from it show
                row.invitefrienddialog = popup;
                row.m_friends = new[] { 1, 2, 3 }.Select(i => row.transform.Find("Friend" + i).gameObject).ToArray();
                row.m_check = row.m_friends.Select(friend => friend.transform.Find("Check").gameObject).ToArray();
                popup.m_items = go.transform.Find("Dialog/ScrollRect").GetComponent<RenbeVik.InfinityScrollView.InfinityScrollView>();
                popup.m_items.item = row;
            });
            // ---- piggy bank, shop and profile pictures
            StandIn.RegisterPrefab("UIPopup_Piggybank", go =>
            {
                go.GetComponent<UIPopup_Piggybank>().Piggy = new Sprite[2];
                // Its animator's open clip ends with the event that pays out and closes it (UIPopup_Piggybank.PiggybankOpenCoinAnim).
                var animator = go.GetComponent<Animator>();
                SetField(go.GetComponent<UIPopup_Piggybank>(), "_apiggybank", animator);
                animator.Play("UIPopup_Piggybank_open");
                var open = animator.GetCurrentAnimatorClipInfo(0)[0].clip;
                open.AddEvent(new AnimationEvent { functionName = "PiggybankOpenCoinAnim", time = open.length });
            });
            // The shop's product template holds its bonus-percent text inside a badge (UIPopup_Buy hides slot 0's badge).
            StandIn.RegisterPrefab("UIPopup_Buy", go =>
            {
                var item = go.transform.Find("item").GetComponent<Products>();
                item.m_extraText = item.transform.Find("extra/m_extraText").GetComponent<UnityEngine.UI.Text>();
                SetField(go.GetComponent<UIPopup_Buy>(), "item", item);
            });
            // The picture list's row prefab is a row of five pictures.
            StandIn.RegisterPrefab("UIPopup_ProfileSelectPicture", go =>
                go.transform.Find("Dialog/ScrollRect").GetComponent<RenbeVik.InfinityScrollView.InfinityScrollView>().item = go.transform.Find("Dialog/ScrollRect/item").GetComponent<Item_SelectPicture>());
            // ---- chat, and a machine's wild
            // The chat list's row prefab: a sender's name and the line written.
            StandIn.RegisterPrefab("UIPopup_Chat", go =>
            {
                var row = Resources.Load<GameObject>("Item_Chat"); // a prefab: a blank placeholder
                SetField(row.GetComponent<Item_Chat>(), "_txtNickname", row.transform.Find("Nickname").GetComponent<UnityEngine.UI.Text>());
                SetField(row.GetComponent<Item_Chat>(), "_txtMessage", row.transform.Find("Message").GetComponent<UnityEngine.UI.Text>());
                go.transform.Find("Dialog/ChatArea/Scroll View").GetComponent<RenbeVik.InfinityScrollView.InfinityScrollView>().item = row.GetComponent<Item_Chat>();
            });
            // RedWall's wild of its free spins' wild layer: its looks (lock, lives, unlock x2, x3, x5...), the plain one shown (RWWildSymbol).
            StandIn.RegisterPrefab("wildsymbol", go =>
            {
                var wild = go.AddComponent<RWWildSymbol>();
                foreach (var look in typeof(RWWildSymbol).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                    if (look.FieldType == typeof(GameObject)) { var part = new GameObject(look.Name); part.transform.SetParent(go.transform, false); part.SetActive(look.Name == "wildSymbolNormal"); look.SetValue(wild, part); }
            });
            // ---- lottery
            // The number buttons' check marks start hidden.
            StandIn.RegisterPrefab("UIPopup_Lottery", go =>
            {
                for (int i = 1; i <= 38; i++) go.transform.Find("Dialog/Button" + i + "/Image").gameObject.SetActive(false);
            });
            // The draw view tells its own popup when the balls are shown; the ticket lines and their hit marks start hidden.
            StandIn.RegisterPrefab("UIPopup_LotteryResult", go =>
            {
                var gacha = go.transform.Find("Dialog/Result/Gacha").GetComponent<LotteryResultView>();
                gacha.resultPopup = go.GetComponent<UIPopup_LotteryResult>();
                // Its animator's run clip ends with the event that shows the next ball (LotteryResultView.OnSetResult).
                gacha.animator = gacha.GetComponent<Animator>();
                gacha.animator.Play("Run");
                var run = gacha.animator.GetCurrentAnimatorClipInfo(0)[0].clip;
                run.AddEvent(new AnimationEvent { functionName = "OnSetResult", time = 1f });
                for (int line = 1; line <= 5; line++)
                {
                    go.transform.Find("Dialog/paper/Numbers_" + line).gameObject.SetActive(false);
                    for (int mark = 1; mark <= 6; mark++) go.transform.Find("Dialog/paper/sel_line_" + line + "/sel_red0" + mark).gameObject.SetActive(false);
                }
            });
        }

        // an Inspector value of a private [SerializeField] field
        static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }

        // count children path0, path1, ... of a prefab, each holding a T
        static T[] Parts<T>(GameObject go, string path, int count) where T : Component
        {
            var parts = new T[count];
            for (int i = 0; i < count; i++) parts[i] = go.transform.Find(path + i).GetComponent<T>();
            return parts;
        }
    }
}
