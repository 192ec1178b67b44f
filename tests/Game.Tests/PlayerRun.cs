using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>What the tests from the program's start share: the Player's start on the server stand-in, the consent, the lobby and a slot entered.</summary>
static class PlayerRun
{
    /// <summary>Starts the program as the Player does: the Player's scenes, the server stand-in, scene 0.</summary>
    public static void Start(GameServer.GameServer server)
    {
        Player.Scenes.Register();
        PhotonNetwork.RegisterServer(PhotonNetwork.PhotonServerSettings.ServerAddress, server);
        SceneManager.LoadScene(0);
    }

    /// <summary>Runs frames until the condition holds; a failure names what the game's code threw meanwhile.</summary>
    public static void Until(Func<bool> condition, int maxFrames = 20000)
    {
        Assert.True(StandIn.StepUntil(condition, maxFrames), string.Join("\n", StandIn.Exceptions));
    }

    /// <summary>What the Player's tap does: type into an InputField, flip a Toggle, or click a Button.</summary>
    public static void Tap(string path, string text = null)
    {
        var go = GameObject.Find(path);
        var input = go.GetComponents<InputField>().FirstOrDefault();
        var toggle = go.GetComponents<Toggle>().FirstOrDefault();
        if (input != null) { input.text = text; input.onEndEdit.Invoke(text); }
        else if (toggle != null) toggle.isOn = !toggle.isOn;
        else go.GetComponents<Button>().First().onClick.Invoke();
    }

    /// <summary>Clicks spin with the debug panel's spin type (its choice's value), then sets it back to "Normal"; returns the answer.</summary>
    public static T SpinWith<T>(int spinType) where T : SlotCommon.SpinResponse
    {
        var before = BaseSlotManager.instance.SpinResult;
        BaseSlotManager.instance.SetSpinType(spinType);
        SpinButton.instance.OnPointerClick(null);
        Until(() => BaseSlotManager.instance.SpinResult != before);
        BaseSlotManager.instance.SetSpinType(0);
        return (T)BaseSlotManager.instance.SpinResult;
    }

    public static SlotCommon.SpinResponse SpinWith(int spinType) { return SpinWith<SlotCommon.SpinResponse>(spinType); }

    public static bool Ready { get { return BaseSlotManager.instance != null && BaseSlotManager.instance.GetState() == (int)BaseSlotManager.GameState.READY; } }

    /// <summary>
    /// Agrees to the consent popup if it is asked, waits for the lobby with its slot list and collects the welcome coins;
    /// unless told not to, waits for the daily bonus wheel that opens next to spin by itself, pay and close, and closes the news after it.
    /// </summary>
    public static void SignIn(bool wheelSpun = true)
    {
        Until(() => GameObject.Find("UIManager/UIPopup_GDPR") != null || LobbyLogic.instance != null);
        if (GameObject.Find("UIManager/UIPopup_GDPR") != null)
        {
            Tap("UIManager/UIPopup_GDPR/toggles0");
            Tap("UIManager/UIPopup_GDPR/button");
        }
        Until(() => GameManager.instance != null && GameManager.instance.CurrentState == GameManager.GameState.LOBBY
            && LobbyLogic.instance != null && LobbyLogic.instance.Thumbnails.Count > 0);
        CollectWelcome();
        if (!wheelSpun) return;
        Until(() => UIManager.instance.GetPopupInst<UIPopup_DailyBonusWheel>() != null);
        Until(() => UIManager.instance.GetPopupInst<UIPopup_DailyBonusWheel>() == null);
        Until(() => UIManager.instance.GetPopupInst<UIPopup_News>() != null);
        UIManager.instance.GetPopupInst<UIPopup_News>().Close();
    }

    /// <summary>A new user's first lobby entry opens the welcome popup first: it counts up to the welcome coins, and collecting closes it.</summary>
    public static void CollectWelcome()
    {
        Until(() => UIManager.instance.GetPopupInst<UIPopup_Welcome>() != null);
        var welcome = UIManager.instance.GetPopupInst<UIPopup_Welcome>();
        StandIn.Step(60);
        Assert.Equal(UserInfoManager.instance.WelcomeFreeCoin.ToString("#,0"), GameObject.Find("UIManager/UIPopup_Welcome/_txtCoin").GetComponent<TMPro.TextMeshProUGUI>().text);
        welcome.OnClick_BtnCollect();
        Until(() => UIManager.instance.GetPopupInst<UIPopup_Welcome>() == null);
    }

    /// <summary>A tap on the slot's thumbnail downloads its bundle first; the download mark goes once it is loaded.</summary>
    public static SlotThumbnail Download(int id)
    {
        var thumbnail = LobbyLogic.instance.Thumbnails.Single(t => t.GetInfo.Id == id);
        thumbnail.ImageButton.onClick.Invoke();
        Until(() => AssetBundleManager.instance.IsCachedAsset(id.ToString("slot000"), 0) && !thumbnail.Download.activeSelf);
        return thumbnail;
    }

    /// <summary>Enters machine id from the lobby: once present, a tap opens the bet choice; its first bet enters the machine.</summary>
    public static void EnterSlot(int id)
    {
        Download(id).ImageButton.onClick.Invoke();
        Until(() => GameObject.Find("UIManager/UIPopup_Slotbetting/Dialog/Bet0") != null);
        Tap("UIManager/UIPopup_Slotbetting/Dialog/Bet0");
        Until(() => GameManager.instance.CurrentState == GameManager.GameState.SLOT && Ready);
    }
}
