/*
 * Checks the shared helpers: RandomRange never reaches its max, CustomDate counts seconds from
 * 2000-01-01 UTC and moves with timeShift, and CustomMask sets and tests bits in int and long
 * values. The collection attribute keeps these tests from running alongside other tests that
 * change the same statics.
 */
using System;
using System.Collections.Generic;
using Obravel.Common;
using Xunit;

[Collection("Static settings")]
public class CommonTests
{
    [Fact]
    public void RandomRangeStaysInMinToMax()
    {
        var seen = new HashSet<int>();
        for (var i = 0; i < 1000; i++)
            seen.Add(CustomRandom.RandomRange(3, 5));
        // After 1000 draws both 3 and 4 appear but never 5, so the upper bound is exclusive.
        Assert.Equal(new HashSet<int> { 3, 4 }, seen);
    }

    [Fact]
    public void CustomDateCountsSecondsSince2000AndMovesWithTimeShift()
    {
        var dayAfter = new DateTime(2000, 1, 2, 0, 0, 0, DateTimeKind.Utc);
        // One day after the reference date is 24 * 3600 = 86400 seconds.
        Assert.Equal(86400, CustomDate.SecondsSinceReferenceDate(dayAfter));
        Assert.Equal(dayAfter, CustomDate.DateTimeFromSeconds(86400));
        var today = CustomDate.SecondsSinceReferenceDate(DateTime.UtcNow.Date);
        try
        {
            CustomDate.timeShift = 1000;
            // The shift is added to the day bounds: today plus 1000 seconds, and tomorrow is 86400
            // more.
            Assert.Equal(today + 1000, CustomDate.BeginOfDay);
            Assert.Equal(today + 86400 + 1000, CustomDate.BeginOfNextDay);
            // Now is read before UtcNow, so a second that ticks in between leaves a difference of
            // 999.
            Assert.InRange(CustomDate.Now - CustomDate.SecondsSinceReferenceDate(DateTime.UtcNow), 999, 1000);
        }
        finally
        {
            // Reset so later tests see unshifted time.
            CustomDate.timeShift = 0;
        }
    }

    [Fact]
    public void MasksSetAndTestBits()
    {
        // 5 is binary 101; setting bit 1 gives 111, which is 7, and setting a bit already set
        // changes nothing.
        Assert.Equal(7, CustomMask.SetBit(5, 1));
        Assert.Equal(7, CustomMask.SetBit(7, 1));
        Assert.True(CustomMask.BitIsSet(7, 2));
        Assert.False(CustomMask.BitIsSet(7, 3));
        Assert.True(CustomMask.BitIsSet(1L << 40, 40));
    }
}
