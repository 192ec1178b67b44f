using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 and 2 from the program's start: the Player's scenes on the server stand-in, as a new user plays them.</summary>
public class PlayerTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public PlayerTests()
    {
        StandIn.Reset();
        PhotonNetwork.RegisterServer(PhotonNetwork.PhotonServerSettings.ServerAddress, server);
        Player.Scenes.Register();
        SceneManager.LoadScene(0);
    }

    public void Dispose() { StandIn.Reset(); }

    /// <summary>Runs frames until the condition holds; a failure names what the game's code threw meanwhile.</summary>
    static void Until(Func<bool> condition)
    {
        Assert.True(StandIn.StepUntil(condition), string.Join("\n", StandIn.Exceptions));
    }

    /// <summary>Job 1: the guest sign-in, the consent popup agreed to, and the lobby.</summary>
    void SignInToTheLobby()
    {
        Until(() => GameObject.Find("UIManager/UIPopup_GDPR/button") != null);
        GameObject.Find("UIManager/UIPopup_GDPR/toggles0").GetComponent<Toggle>().isOn = true;
        GameObject.Find("UIManager/UIPopup_GDPR/button").GetComponent<Button>().onClick.Invoke();
        Until(() => GameManager.instance != null && GameManager.instance.CurrentState == GameManager.GameState.LOBBY
            && LobbyLogic.instance != null && LobbyLogic.instance.Thumbnails.Count > 0);
    }

    [Fact]
    public void Job1_TheLobbyShowsTheSignedInUsersCoinsLevelAndSlotList()
    {
        SignInToTheLobby();
        var user = server.Users.Single(u => u.DeviceId != null);
        Until(() => Profile.instance.TextCoin.text == user.Coin.ToString("#,0"));
        Assert.Equal(user.Level.ToString(), Profile.instance.Level.text);
        Assert.Equal(server.Slots.Select(slot => slot.Id), LobbyLogic.instance.Thumbnails.Select(thumbnail => thumbnail.GetInfo.Id));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void Job2_ASlotIsEnteredWithItsMachineAndLeftForTheLobby()
    {
        SignInToTheLobby();
        // A tap on the slot's thumbnail downloads its bundle first.
        LobbyLogic.instance.Thumbnails.Single(thumbnail => thumbnail.GetInfo.Id == 5).ImageButton.onClick.Invoke();
        Until(() => AssetBundleManager.instance.IsCachedAsset("slot005", 0) && !LobbyLogic.instance.Thumbnails.Single(t => t.GetInfo.Id == 5).Download.activeSelf);

        GameManager.instance.EnterSlotScene(5);
        Until(() => GameManager.instance.CurrentState == GameManager.GameState.SLOT);
        Assert.False(SceneManager.GetSceneByName("Lobby").isLoaded);
        var machine = UnityEngine.Object.FindObjectOfType<PandaSlotMachine>();
        Assert.NotNull(machine);
        Assert.Equal(5, machine.GetComponentsInChildren<PandaReel>().Length);

        GameManager.instance.BackToLobby();
        Until(() => GameManager.instance.CurrentState == GameManager.GameState.LOBBY && !SceneManager.GetSceneByName("SlotScene").isLoaded);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PandaSlotMachine>());
        Assert.True(SceneManager.GetSceneByName("Lobby").isLoaded);
        Assert.Empty(StandIn.Exceptions);
    }
}
