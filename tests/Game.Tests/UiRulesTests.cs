using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiRulesTests : IDisposable
{
    public UiRulesTests() { StandIn.Reset(); }
    public void Dispose() { StandIn.Reset(); }

    static string Message(UIPopup popup) { return popup.transform.Find("Dialog/Message").GetComponent<Text>().text; }

    [Fact]
    public void PopupsStackUnderTheCanvasAndCloseOneAtATime()
    {
        var ui = UIManager.instance;
        var first = ui.OpenPopup_OneBtn("first");
        var second = ui.OpenPopup_TwoBtn("second", null, null, null, null, null);

        Assert.Same(ui.GetCanvas(), second.transform.parent);
        Assert.Equal("second", Message(second));
        // A two-button popup answers the UIPopup_OneBtn lookup, and the lookup returns the topmost
        // match.
        Assert.Same(second, ui.GetPopupInst<UIPopup_OneBtn>());
        Assert.True(ui.IsActivePopup<UIPopup_TwoBtn>());

        second.Close();
        // A second Close on the same popup changes nothing, and the one below stays open.
        second.Close();
        Assert.Same(first, ui.GetPopupInst<UIPopup_OneBtn>());
        Assert.Null(ui.GetPopupInst<UIPopup_TwoBtn>());
        StandIn.Step();
        // The closed popup's object is gone only after a step.
        Assert.True(second == null);
        Assert.False(first == null);

        // A popup under another closes without touching the one on top.
        var third = ui.OpenPopup_TwoBtn("third", null, null, null, null, null);
        first.Close();
        Assert.Same(third, ui.GetPopupInst<UIPopup_OneBtn>());

        ui.ClearPopupAll();
        Assert.False(ui.IsActivePopup());
        StandIn.Step();
        Assert.True(first == null && third == null);
    }

    [Fact]
    public void OnlyTheTopPopupAnswersTheBackKeyAndOnePressClosesOne()
    {
        var ui = UIManager.instance;
        var under = ui.OpenPopup_OneBtn("under");
        var top = ui.OpenPopup_OneBtn("top");
        // A popup opened in this step is not yet the back key target, so one press cannot close
        // two.
        Assert.False(ui.IsBackKeyTarget(top));
        StandIn.Step();
        Assert.True(ui.IsBackKeyTarget(top));
        Assert.False(ui.IsBackKeyTarget(under));

        top.OnBackKeyEvent();
        Assert.Same(under, ui.GetPopupInst<UIPopup_OneBtn>());
        Assert.False(ui.IsBackKeyTarget(under));
        StandIn.Step();
        Assert.True(ui.IsBackKeyTarget(under));
    }

    [Fact]
    public void CoinTextsGroupThousandsAndShortenPastTwelveDigits()
    {
        Assert.Equal("1,234,567", Util.ToNumber(1234567));
        Assert.Equal("999,999,999,999", Util.ToNumber(999999999999));
        // At thirteen digits the value is divided by 1000 and the remainder dropped: 1234567890123
        // shows as 1,234,567,890K.
        Assert.Equal("1,234,567,890K", Util.ToNumber(1234567890123));
        // The jackpot displays pass -1: never shortened.
        Assert.Equal("1,234,567,890,123", Util.ToNumber(1234567890123, -1));
    }
}
