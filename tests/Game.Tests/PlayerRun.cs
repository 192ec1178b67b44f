using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>What the tests from the program's start share: the Player's start on the server stand-in, the consent, the lobby and a slot entered.</summary>
static class PlayerRun
{
    /// <summary>Starts the program as the Player does: the Player's scenes, the server stand-in, scene 0. An exception the program logs (as Unity's console shows it) fails the test.</summary>
    public static void Start(GameServer.GameServer server)
    {
        Application.logMessageReceived += (condition, stackTrace, type) => Assert.False(type == LogType.Exception, condition);
        Player.Scenes.Register();
        PhotonNetwork.RegisterServer(PhotonNetwork.PhotonServerSettings.ServerAddress, server);
        SceneManager.LoadScene(0);
    }

    /// <summary>Starts the program and signs in as a new user would (SignIn); returns the user signed in.</summary>
    public static GameServer.User StartAndSignIn(GameServer.GameServer server)
    {
        Start(server);
        SignIn();
        return server.Users.Single(user => user.Online);
    }

    /// <summary>Runs frames until the condition holds; a failure names what the game's code threw meanwhile.</summary>
    public static void Until(Func<bool> condition, int maxFrames = 20000)
    {
        Assert.True(StandIn.StepUntil(condition, maxFrames), string.Join("\n", StandIn.Exceptions));
    }

    /// <summary>What the Player's tap does: type into an InputField, or flip a Toggle or click a Button if interactable.</summary>
    public static void Tap(string path, string text = null)
    {
        var go = GameObject.Find(path);
        Assert.True(go != null, "no active object " + path);
        var input = go.GetComponents<InputField>().FirstOrDefault();
        var toggle = go.GetComponents<Toggle>().FirstOrDefault();
        var button = go.GetComponents<Button>().FirstOrDefault();
        if (input != null) { input.text = text ?? ""; input.onEndEdit.Invoke(input.text); }
        else if (toggle != null) { if (toggle.interactable) toggle.isOn = !toggle.isOn; }
        else if (button.interactable) { button.Select(); button.onClick.Invoke(); }
    }

    /// <summary>The value of target's field name, public or not: what its Inspector or its own code set.</summary>
    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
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

    /// <summary>
    /// Starts the program, signs in, enters machine id, steps the bet up and spins with spinType and the slot debug's stops that put
    /// symbol on the top row of every reel with no scatter below it (SweetieGangxi's ring: its head on the marble of symbol); runs until
    /// shownWhilePaying holds, when given, then until the machine is ready again. Returns the answer once the reels show it.
    /// </summary>
    public static SlotCommon.SpinResponse EnterAndSpin(GameServer.GameServer server, int id, int symbol = 3, int spinType = 0, Func<bool> shownWhilePaying = null)
    {
        StartAndSignIn(server);
        EnterSlot(id);
        long betBefore = SlotBet.instance.TotalBet;
        SlotBet.instance.BtnBetUp.onClick.Invoke();
        Assert.NotEqual(betBefore, SlotBet.instance.TotalBet);
        var machine = server.Slots.Single(slot => slot.Id == id);
        int[] stops = id == 12 ? new[] { Array.IndexOf(machine.Strips[0], symbol) } : Enumerable.Range(0, machine.ReelCount).Select(reel => Enumerable.Range(0, machine.Strips[reel].Length)
            .First(stop => machine.SymbolAt(reel, stop, 0) == symbol
                && Enumerable.Range(1, machine.RowCount - 1).All(row => machine.SymbolAt(reel, stop, row) != machine.Scatter))).ToArray();
        BaseSlotManager.instance.SetDebug_StopIndexs(stops);
        BaseSlotManager.instance.SetSpinType(spinType);
        SpinButton.instance.OnPointerClick(null);
        if (shownWhilePaying != null) Until(shownWhilePaying);
        Until(() => BaseSlotManager.instance.SpinResult != null && Ready);
        StandIn.Step(60);
        var answer = BaseSlotManager.instance.SpinResult;
        Assert.Equal(stops, answer.ReelStop);
        var reels = BaseSlotMachine.instance.reels;
        if (id == 12)
            // The winning marbles lit (the one at the stop, and before it the rest of an extra run), and no other.
            Assert.Equal(Enumerable.Range(0, answer.Paylines.Length).Select(lit => (stops[0] - lit + 24) % 24).OrderBy(marble => marble), Enumerable.Range(0, reels[0].symbols.Length)
                .Where(marble => reels[0].symbols[marble].transform.Cast<Transform>().Any(light => light.gameObject.activeSelf)));
        else
            for (int reel = 0; reel < machine.ReelCount; reel++)
                for (int row = 0; row < machine.RowCount; row++)
                    Assert.Equal(machine.SymbolAt(reel, stops[reel], row), reels[reel].symbols[row + BaseSlotMachine.instance.hideColNum].GetCurrentIndex());
        Assert.Empty(StandIn.Exceptions);
        return answer;
    }
}
