using UnityEngine;
using Xunit;

public class LibraryTests : System.IDisposable
{
    public LibraryTests() { StandIn.Reset(); }
    public void Dispose() { StandIn.Reset(); }

    [Fact]
    public void FacebookLoginWithNobodySignedInAnswersFalseOnce()
    {
        FacebookManager.CreateObject();
        int calls = 0;
        bool? answer = null;
        FacebookManager.instance.LogIn(ok => { calls++; answer = ok; });
        Assert.True(StandIn.StepUntil(() => answer.HasValue, 30));
        Assert.False(answer.Value);

        // A later auth event must not reach the callback that was already answered.
        bool? second = null;
        FacebookManager.instance.LogIn(ok => second = ok);
        Assert.True(StandIn.StepUntil(() => second.HasValue, 30));
        Assert.Equal(1, calls);
    }
}
