using System;
using UnityEngine;

// One countdown of Timer: fires onFire(Tid) repeatCount times, the first after delay, then every
// interval. A negative repeatCount fires until cancelled; 0 never fires.
public class Ticker
{
    private readonly float interval;
    private readonly Action<int> onFire;
    private int firesLeft;
    private float untilNext;

    public int Tid { get; private set; }

    internal bool IsDone { get; private set; }

    // Time left until the last fire (until the next one when it repeats forever), never below 0.
    public float CurrentRemainingTime
    {
        get
        {
            if (IsDone)
            {
                return 0f;
            }
            float left = firesLeft < 0 ? untilNext : untilNext + (firesLeft - 1) * interval;
            return Mathf.Max(0f, left);
        }
    }

    internal Ticker(int tid, float interval, int repeatCount, float delay, Action<int> onFire)
    {
        Tid = tid;
        this.interval = Mathf.Max(0f, interval);
        this.onFire = onFire;
        firesLeft = repeatCount;
        untilNext = Mathf.Max(0f, delay);
        IsDone = repeatCount == 0;
    }

    internal void Cancel()
    {
        IsDone = true;
    }

    // Counts dt down and fires every time that came due; the state is updated before each call,
    // so the callback may cancel this or any ticker, or add new ones.
    internal void Advance(float dt)
    {
        untilNext -= dt;
        while (!IsDone && untilNext <= 0f)
        {
            if (firesLeft > 0)
            {
                firesLeft--;
                IsDone = firesLeft == 0;
            }
            untilNext += interval;
            if (onFire != null)
            {
                onFire(Tid);
            }
            if (firesLeft < 0 && interval <= 0f)
            {
                // Repeating forever with no interval: once per tick.
                untilNext = 0f;
                break;
            }
        }
    }
}
