using UnityEngine;

/// <summary>
/// Frame timer: each Update call adds Time.deltaTime to m_fElps and compares it with
/// m_fInterval (seconds). Shared by reference, so a panel can show the progress of another
/// object's timer.
/// </summary>
[System.Serializable]
public class KTimer
{
    public double m_fInterval;
    public double m_fElps;

    public KTimer()
    {
    }

    public KTimer(float _interval)
    {
        m_fInterval = _interval;
    }

    /// <summary>
    /// True once each time the interval is reached; the elapsed time then starts again from zero.
    /// </summary>
    public bool Update()
    {
        m_fElps += Time.deltaTime;
        if (m_fElps >= m_fInterval)
        {
            m_fElps = 0.0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// True on every call from the moment the interval is reached until Reset.
    /// </summary>
    public bool UpdateNoReset()
    {
        m_fElps += Time.deltaTime;
        return m_fElps >= m_fInterval;
    }

    /// <summary>
    /// Like UpdateNoReset, but the elapsed time stops at the interval.
    /// </summary>
    public bool UpdateClamp()
    {
        m_fElps += Time.deltaTime;
        if (m_fElps >= m_fInterval)
        {
            m_fElps = m_fInterval;
            return true;
        }
        return false;
    }

    public void Reset()
    {
        m_fElps = 0.0;
    }

    public void Reset(float _interval)
    {
        m_fInterval = _interval;
        m_fElps = 0.0;
    }

    /// <summary>
    /// Elapsed part of the interval, 0 to 1; an interval of zero or less counts as done.
    /// </summary>
    public float GetRate()
    {
        if (m_fInterval <= 0.0)
        {
            return 1.0f;
        }
        double rate = m_fElps / m_fInterval;
        if (rate < 0.0)
        {
            return 0.0f;
        }
        if (rate > 1.0)
        {
            return 1.0f;
        }
        return (float)rate;
    }

    /// <summary>
    /// Seconds left until the interval is reached, never below zero.
    /// </summary>
    public float GetRemainingTime()
    {
        double remain = m_fInterval - m_fElps;
        return remain > 0.0 ? (float)remain : 0.0f;
    }
}
