using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerRun;

/// <summary>The lottery (bet, receipt, result), from the program's start as the Player joins it.</summary>
public class LotteryJobTests : IDisposable
{
    readonly GameServer.GameServer server = new GameServer.GameServer();

    public LotteryJobTests() { StandIn.Reset(); }

    public void Dispose() { StandIn.Reset(); }

    [Fact]
    public void ATicketBoughtIsShownOnTheReceiptDrawnBackInTheLobbyAndItsPrizeCollected()
    {
        StartAndSignIn(server);
        StandIn.Step(30);
        // Clears the popups opened at sign-in, so the lottery popup is the one tapped.
        UIManager.instance.ClearPopupAll();
        var user = server.Users.Single(u => u.Online);
        long coin = user.Coin;

        // Three numbers picked: the ticket cannot be bought yet.
        UIManager.instance.OpenPopup("UIPopup_Lottery");
        foreach (int number in new[] { 3, 17, 21 }) Tap("UIManager/UIPopup_Lottery/Dialog/Button" + number);
        Tap("UIManager/UIPopup_Lottery/Dialog/BtnBuyTicket");
        StandIn.Step(10);
        Assert.Equal(coin, user.Coin);
        // Quick pick completes the selection, so the next buy goes through.
        Tap("UIManager/UIPopup_Lottery/Dialog/BtnQuickPick");
        Tap("UIManager/UIPopup_Lottery/Dialog/BtnBuyTicket");
        // Waits for both the charge and the popup closing, so the ticket exists on the server.
        Until(() => user.Coin < coin && UIManager.instance.GetPopupInst<UIPopup_Lottery>() == null);
        var ticket = user.LotteryTickets.Single().Selected;

        UIManager.instance.OpenPopup("UIPopup_LotteryReceipt");
        StandIn.Step(10);
        // Two digits each, joined by four spaces: 3, 17, 21 reads "03    17    21".
        Assert.Equal(string.Join("    ", ticket.Select(n => n.ToString("00"))), GameObject.Find("UIManager/UIPopup_LotteryReceipt/Dialog/BN_Lottery_ReceiptBox/paper/Numbers0").GetComponent<Text>().text);
        Tap("UIManager/UIPopup_LotteryReceipt/Dialog/Close");

        // Back from a slot, the lobby status carries the draw.
        Download(5);
        GameManager.instance.EnterSlotScene(5);
        Until(() => GameManager.instance.CurrentState == GameManager.GameState.SLOT);
        GameManager.instance.BackToLobby();
        Until(() => GameManager.instance.CurrentState == GameManager.GameState.LOBBY && UserInfoManager.instance.lotteryDrawResult.Count == 1);
        var result = UserInfoManager.instance.lotteryDrawResult.Single();
        Assert.Equal(ticket, result.Selected);
        Assert.Equal(result.Drawn.Intersect(ticket).Count(), result.MatchCount);
        // The prize table starts at two matches: 2 matches reads index 0, 4 reads index 2, and
        // fewer than 2 pay nothing.
        int prize = result.MatchCount < 2 ? 0 : Const.LOTTERY_WIN_MONEY[result.MatchCount - 2];

        // The balls come out one by one. A first tap while one is on its way shows all six at once, the second collects.
        UIManager.instance.ClearPopupAll();
        UIManager.instance.OpenPopup("UIPopup_LotteryResult");
        var gacha = GameObject.Find("UIManager/UIPopup_LotteryResult/Dialog/Result/Gacha").GetComponent<LotteryResultView>();
        Func<int, bool> ballOut = ball => gacha.transform.parent.Find("Win" + ball).gameObject.activeSelf;
        // Win1 shows Drawn[0] (see the check below), so this waits until the first ball is out and
        // the second is on its way.
        Until(() => ballOut(1) && gacha.ball.transform.Find("Text").GetComponent<Text>().text == result.Drawn[1].ToString());
        Assert.False(ballOut(2));
        Tap("UIManager/UIPopup_LotteryResult/Dialog/Result/Button");
        StandIn.Step(90);
        Assert.Empty(StandIn.Exceptions);
        Assert.Equal(result.Drawn.Select(n => n.ToString()), Enumerable.Range(1, 6).Select(i => GameObject.Find("UIManager/UIPopup_LotteryResult/Dialog/Result/Win" + i + "/Text").GetComponent<Text>().text));
        long before = user.Coin;
        Tap("UIManager/UIPopup_LotteryResult/Dialog/Result/Button");
        Until(() => UIManager.instance.GetPopupInst<UIPopup_LotteryResult>() == null);
        Assert.Equal(before + prize, user.Coin);
        // A collected result is cleared on both the server and the client.
        Assert.Empty(user.LotteryResults);
        Assert.Empty(UserInfoManager.instance.lotteryDrawResult);
    }
}
