using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PRIVORA.Data;
using PRIVORA.Protocol;
using UnityEngine;
using Xunit;
using static PlayerRun;

/// <summary>The client's NetworkManager, as the program sets it up, talking to the game server stand-in through Photon's.</summary>
public class NetworkTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public NetworkTests()
    {
        StandIn.Reset();
        PhotonNetwork.RegisterServer(PhotonNetwork.PhotonServerSettings.ServerAddress, server);
        // What the Intro scene and Login.InitMgr make before signing in.
        new GameObject("UserInfoManager").AddComponent<UserInfoManager>();
        NetworkManager.CreateObject();
        META.Chat.ChatManager.CreateObject();
    }

    public void Dispose() { StandIn.Reset(); }

    static void SignIn()
    {
        bool? signedIn = null;
        NetworkManager.InitializeLogin(true, false, (success, json) => signedIn = success);
        Until(() => signedIn != null);
        Assert.True(signedIn);
    }

    [Fact]
    public void SignInFillsTheLoginInfoAndCoins()
    {
        SignIn();
        Assert.True(UserInfoManager.LoginInfo.Id > 0);
        Assert.False(string.IsNullOrEmpty(UserInfoManager.LoginInfo.SessionKey));
        Assert.Equal(server.Users.Single(user => user.Online).Coin, UserInfoManager.Point.Coin);
        Assert.NotEmpty(UserInfoManager.instance.NormalSlotInfoList);
        Assert.Equal(NetworkManager.Status.IN_LOBBY, NetworkManager.instance.State);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void CollectingAMailTwiceIsRefusedAndTakesTheErrorPath()
    {
        SignIn();
        UserMail[] mails = null;
        NetworkManager.instance.GetUserMailList(list => mails = list);
        Until(() => mails != null);
        var mail = mails.First(m => m.Type == (int)UserMail.INBOX_TYPE.INBOX_COIN);

        var answers = new List<(int code, long coin)>();
        NetworkManager.instance.RecieveCoinToMail(mail.Id, false, (code, coin) => answers.Add((code, coin)));
        NetworkManager.instance.RecieveCoinToMail(mail.Id, false, (code, coin) => answers.Add((code, coin)));
        Until(() => answers.Count == 2);

        Assert.Equal((ReturnCode.SUCCESS, UserInfoManager.Point.Coin + mail.Data), answers[0]);
        Assert.NotEqual(ReturnCode.SUCCESS, answers[1].code);
        Assert.Equal(0, answers[1].coin);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void EnteringASlotAndSpinningParsesTheSpinResponse()
    {
        SignIn();
        // The Common scene's GameManager, to which a spin reports the piggy bank, with the piggy sprite its Inspector sets.
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        typeof(PiggybankState).GetField("piggyimg", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(game.PiggybankState, new[] { Sprite.Create(null, new Rect(), Vector2.zero) });
        var slot = UserInfoManager.instance.NormalSlotInfoList.First(s => s.Id == 1);
        Newtonsoft.Json.Linq.JToken detail = null;
        NetworkManager.EnterSlot(slot.Uuid, false, json => detail = json);
        Until(() => detail != null);
        Assert.Equal(NetworkManager.Status.IN_SLOT, NetworkManager.instance.State);
        Assert.Equal(slot.Uuid, (string)detail["uuid"]);

        // Stops that put symbol 0 on the top row of every reel of the strips the slot detail gave (one past the stop).
        long bet = (long)detail["bet_table"][0];
        int[] stops = detail["reel"].Select(strip => (strip.Values<int>().ToList().IndexOf(0) + strip.Count() - 1) % strip.Count()).ToArray();
        Slot1.SpinResponse result = null;
        NetworkManager.instance.Spin<Slot1.SpinResponse>(slot.Uuid, bet, 0, null, 0, response => result = response, stops);
        Until(() => result != null);

        Assert.Equal(stops, result.ReelStop);
        var topLine = result.Paylines.Single(line => line.Line == 0);
        Assert.Equal((0, 5, 1), (topLine.Symbol, topLine.Count, topLine.Bitmap[0, 4]));
        Assert.Equal(UserInfoManager.Point.Coin - bet * (int)detail["line_num"] + result.TotalWin, result.Coin);
        Assert.Equal(result.MaxBet, UserInfoManager.instance.MaxBet);
        Assert.Empty(StandIn.Exceptions);

        // A spin the server refuses, the coins being gone, hands on no result and throws nothing.
        server.Users.Single(user => user.Online).Coin = 0;
        result = null;
        NetworkManager.instance.Spin<Slot1.SpinResponse>(slot.Uuid, bet, 0, null, 0, response => result = response);
        StandIn.Step(30);
        Assert.Null(result);
        Assert.Empty(StandIn.Exceptions);
    }
}
