/*
 * Unit tests for small helpers. KTimerProbe lets a KTimer be advanced by real engine frames: the
 * helper adds the probe, steps the engine a fixed number of times with a fixed delta, and reads
 * back one result per frame. The remaining tests call KTimer, KEncryptInt and KAuxLib directly and
 * check values worked out by hand.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs a KTimer from a MonoBehaviour's Update, as the game does, and records each result.
/// </summary>
public class KTimerProbe : MonoBehaviour
{
    /// <summary>
    /// One-second interval, so how many frames it takes to fire depends only on the frame delta the
    /// test passes.
    /// </summary>
    public KTimer m_timer = new KTimer(1.0f);
    public bool m_noReset;
    public List<bool> m_results = new List<bool>();

    void Update()
    {
        // Records one result per Update, so the list's index is the frame number.
        m_results.Add(m_noReset ? m_timer.UpdateNoReset() : m_timer.Update());
    }
}

/// <summary>
/// Shares the engine with other classes in the "Engine" collection, so they do not step it at the
/// same time.
/// </summary>
[Collection("Engine")]
public class HelperTests
{
    static KTimerProbe RunTimer(bool _noReset, float _dt, int _frames)
    {
        GameObject go = new GameObject("T_TimerProbe");
        KTimerProbe probe = go.AddComponent<KTimerProbe>();
        probe.m_noReset = _noReset;
        for (int ii = 0; ii != _frames; ++ii)
        {
            // Each Step advances time by _dt and runs the probe's Update once.
            Engine.Step(_dt);
        }
        Object.Destroy(go);
        return probe;
    }

    [Fact]
    public void TimerUpdateFiresOncePerIntervalAndRestarts()
    {
        // With 0.4 s frames, elapsed time goes 0.4, 0.8, 1.2 and fires on frame 3. It then fires
        // again on frame 6, not frame 5, so the 0.2 s over the interval is not carried into the
        // next period.
        KTimerProbe probe = RunTimer(false, 0.4f, 6);
        Assert.Equal(new[] { false, false, true, false, false, true }, probe.m_results);
    }

    [Fact]
    public void TimerUpdateNoResetStaysFired()
    {
        KTimerProbe probe = RunTimer(true, 0.6f, 4);
        // Fires at 1.2 s and stays true after that. Even at 2.4 s the rate reads 1.0 and the
        // remaining time reads 0.
        Assert.Equal(new[] { false, true, true, true }, probe.m_results);
        Assert.Equal(1.0f, probe.m_timer.GetRate());
        Assert.Equal(0.0f, probe.m_timer.GetRemainingTime());
    }

    [Fact]
    public void TimerRateAndRemainingTime()
    {
        KTimer timer = new KTimer(4.0f);
        Assert.Equal(0.0f, timer.GetRate());
        timer.m_fElps = 1.0;
        // 1 s of a 4 s interval gives a rate of 1/4 = 0.25 and 4 − 1 = 3 s remaining.
        Assert.Equal(0.25, timer.GetRate(), 4);
        Assert.Equal(3.0, timer.GetRemainingTime(), 4);
        // Reset with a new interval zeroes the elapsed time, so the remaining time is the full 2
        // s.
        timer.Reset(2.0f);
        Assert.Equal(0.0f, timer.GetRate());
        Assert.Equal(2.0, timer.GetRemainingTime(), 4);
    }

    [Fact]
    public void EncryptIntKeepsValueAcrossAddAndSubtract()
    {
        KEncryptInt gold = new KEncryptInt(3000);
        gold.EncryptVar += 250;
        gold.EncryptVar -= 1000;
        // 3000 + 250 − 1000 = 2250, read back unchanged through the encrypted property.
        Assert.Equal(2250, gold.EncryptVar);

        // A default-constructed value reads 0 and accepts arithmetic like any other.
        KEncryptInt never = new KEncryptInt();
        Assert.Equal(0, never.EncryptVar);
        never.EncryptVar += 7;
        Assert.Equal(7, never.EncryptVar);
    }

    [Fact]
    public void BitSectionsRoundTrip()
    {
        int progress = 0;
        for (int map = 0; map != 5; ++map)
        {
            // Writes map + 2 (2 to 6, which fit in 3 bits) into 3-bit fields starting at bits 0,
            // 3, 6, 9 and 12.
            progress = KAuxLib.SetBitSection(map + 2, progress, 3 * map, 3);
        }
        // Overwrites field 2 (old value 4, binary 100) with 1. Reading back 1 and not 5 shows the
        // old bits are cleared before the new ones are written.
        progress = KAuxLib.SetBitSection(1, progress, 3 * 2, 3);
        Assert.Equal(new[] { 2, 3, 1, 5, 6 }, new[] {
            KAuxLib.GetBitSection(progress, 0, 3), KAuxLib.GetBitSection(progress, 3, 3),
            KAuxLib.GetBitSection(progress, 6, 3), KAuxLib.GetBitSection(progress, 9, 3),
            KAuxLib.GetBitSection(progress, 12, 3) });
        // Map 2, slot 1 stores 2 at bits 6 to 8.
        Assert.Equal(2 << 6, KAuxLib.SetBitSection(2, 0, 6, 3));
    }

    [Fact]
    public void FormatSeconds()
    {
        // 125 s is 2 min 5 s. 3725 s adds an hour field. The true flag forces hours even when they
        // are zero, and a negative time is shown as 00:00.
        Assert.Equal("02:05", KAuxLib.FormatSeconds(125, false));
        Assert.Equal("01:02:05", KAuxLib.FormatSeconds(3725, false));
        Assert.Equal("00:02:05", KAuxLib.FormatSeconds(125, true));
        Assert.Equal("00:00", KAuxLib.FormatSeconds(-3, false));
    }
}
