/*
 * Counts frames and, once at least one second has passed, writes the average frames per second to
 * an optional Text and a static field.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// fps计数，挂在Camera上(不挂也行)
/// </summary>
public class Fps : MonoBehaviour
{
    public Text mFpsText;

    private long mFrameCount;
    private long mLastFrameTime;
    /// <summary>
    /// Static, so it is shared by every Fps instance and holds whichever one updated last.
    /// </summary>
    private static long mLastFps = 0;

    void Start()
    {

    }

    void Update()
    {
        UpdateTick();
    }

    void UpdateTick()
    {
        ++mFrameCount;
        long tNow = TickToMilliSec(DateTime.Now.Ticks);
        // The first frame only starts the one-second window.
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        }
        if (tNow - mLastFrameTime >= 1000)
        {
            // For example, 62 frames over 1033 ms gives 62 / 1.033 ≈ 60.02, truncated to 60.
            long lFps = (long)(mFrameCount * 1.0f / ((tNow - mLastFrameTime) / 1000.0f));
            mLastFps = lFps;
            if (mFpsText != null)
            {
                mFpsText.text = mLastFps.ToString();
            }
            mFrameCount = 0;
            mLastFrameTime = tNow;
        }
    }

    public static long TickToMilliSec(long tick)
    {
        // DateTime ticks are 100 ns, so this divides by 10,000.
        return tick / TimeSpan.TicksPerMillisecond;
    }
}
