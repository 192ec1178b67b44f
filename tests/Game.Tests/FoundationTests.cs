using System;
using UnityEngine;
using Xunit;

public class FoundationTests : IDisposable
{
    public FoundationTests() { StandIn.Reset(); }
    public void Dispose() { StandIn.Reset(); }

    [Fact]
    public void ElapsedTimeTextPicksTheLargestUnitAndTruncates()
    {
        Assert.Equal("2 days ago", DateUtil.convertElapsedTimeMillisToStr(DateTime.UtcNow.AddDays(-2).AddMinutes(-5)));
        // 729 days is short of two years, so the count is truncated to 1.
        Assert.Equal("1 year ago", DateUtil.convertElapsedTimeMillisToStr(DateTime.UtcNow.AddDays(-729)));
        // An hour ahead is a negative elapsed time and still reads as moments ago.
        Assert.Equal("moments ago", DateUtil.convertElapsedTimeMillisToStr(DateTime.UtcNow.AddHours(1)));
    }
}
