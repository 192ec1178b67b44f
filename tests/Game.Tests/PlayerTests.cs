using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static PlayerRun;

/// <summary>The start and a slot from the lobby, from the program's start: the Player's scenes on the server stand-in, as a new user plays them.</summary>
public class PlayerTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public PlayerTests()
    {
        StandIn.Reset();
        PlayerRun.Start(server);
    }

    public void Dispose() { StandIn.Reset(); }

    [Fact]
    public void TheLobbyShowsTheSignedInUsersCoinsLevelAndSlotList()
    {
        SignIn();
        var user = server.Users.Single(u => u.DeviceId != null);
        Until(() => Profile.instance.TextCoin.text == user.Coin.ToString("#,0"));
        Assert.Equal(user.Level.ToString(), Profile.instance.Level.text);
        Assert.Equal(server.Slots.Select(slot => slot.Id), LobbyLogic.instance.Thumbnails.Select(thumbnail => thumbnail.GetInfo.Id));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ASlotIsEnteredWithItsMachineAndLeftForTheLobby()
    {
        SignIn();
        // A tap on the slot's thumbnail downloads its bundle first, from the server's local folder: in the same frames however busy the machine is.
        var thumbnail = LobbyLogic.instance.Thumbnails.Single(t => t.GetInfo.Id == 5);
        thumbnail.ImageButton.onClick.Invoke();
        StandIn.Step(8);
        Assert.True(AssetBundleManager.instance.IsCachedAsset("slot005", 0) && !thumbnail.Download.activeSelf);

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
