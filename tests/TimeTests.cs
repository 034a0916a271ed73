/*
 * Tests the unbiased time service, with each test using a fresh temp folder as the persistence
 * path. The server offset it computes is written to a file and read back by a newly booted
 * service, and NowTicks follows the engine's unscaled clock.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TimeTests : EngineTest
{
    static UnbiasedTimeService Boot() => (UnbiasedTimeService)Scene.Boot().Container.Resolve<TimeService>();

    public TimeTests() => Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;

    [Fact]
    public void ServerOffsetIsSavedEncryptedAndReadBackByAFreshService()
    {
        // A server time 100 s behind now gives an offset of about 100 s in ticks.
        long offset = Boot().SyncFromServerTime(DateTime.UtcNow.Ticks - TimeSpan.FromSeconds(100).Ticks);
        Assert.InRange(offset, TimeSpan.FromSeconds(100).Ticks, TimeSpan.FromSeconds(101).Ticks);
        // The file must not hold the offset as plain decimal digits.
        Assert.DoesNotContain(offset.ToString(), File.ReadAllText(Application.persistentDataPath + "/serverUtcOffset.txt"));
        // Resetting and booting again makes the value come from the file.
        Engine.Reset();
        var fresh = Boot();
        Assert.Equal(offset, fresh.ServerUtcOffset());
        Assert.InRange((DateTime.UtcNow - fresh.NowUTC()).TotalSeconds, 99, 101);
    }

    [Fact]
    public void NowTicksMovesWithTheLoopsUnscaledTime()
    {
        var time = Boot();
        Engine.Run(2 * Engine.FrameTime);
        long start = time.NowTicks();
        Engine.Run(2.5f);
        // 2.5 s is 25,000,000 ticks; the range allows 10,000 ticks (1 ms) either way.
        Assert.InRange(time.NowTicks() - start, 24_990_000, 25_010_000);
    }

    [Fact]
    public void AnUnreadableOffsetFileLeavesZero()
    {
        // An unreadable file still counts as present, with an offset of 0.
        File.WriteAllText(Application.persistentDataPath + "/serverUtcOffset.txt", "not a cipher text");
        var time = Boot();
        Assert.True(time.HasServerUtcOffset());
        Assert.Equal(0, time.ServerUtcOffset());
    }
}
