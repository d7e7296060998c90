using System;
using System.Collections.Generic;
using UnityEngine;

// The game's timers. GameMgr ticks the scaled ones each frame by Time.deltaTime (frozen while
// timeScale is 0) and the unscaled ones each fixed step by the unscaled fixed step. Ids start at
// 1 and are never reused, so 0 means "no timer" and cancelling a finished id does nothing.
public class Timer
{
    private static Timer _instance;

    private readonly Dictionary<int, Ticker> tickers = new Dictionary<int, Ticker>();
    private readonly List<Ticker> scaleTickers = new List<Ticker>();
    private readonly List<Ticker> unScaleTickers = new List<Ticker>();
    private int nextTid = 1;

    public static Timer Instance
    {
        get { return _instance ?? (_instance = new Timer()); }
    }

    public void Init()
    {
        foreach (Ticker ticker in tickers.Values)
        {
            ticker.Cancel();
        }
        tickers.Clear();
        scaleTickers.Clear();
        unScaleTickers.Clear();
    }

    public Ticker AddScaleTimer(float interval, int repeatCount, float delay, Action<int> onFire)
    {
        return Add(scaleTickers, interval, repeatCount, delay, onFire);
    }

    public void DoScaleTimer()
    {
        Tick(scaleTickers, Time.deltaTime);
    }

    public void DoUnScaleTimer()
    {
        Tick(unScaleTickers, Time.fixedUnscaledDeltaTime);
    }

    public void CancelTimer(int tid)
    {
        Ticker ticker;
        if (tickers.TryGetValue(tid, out ticker))
        {
            ticker.Cancel();
            tickers.Remove(tid);
        }
    }

    // Null when the id is unknown, cancelled or finished.
    public Ticker GetTickerer(int tid)
    {
        Ticker ticker;
        if (tickers.TryGetValue(tid, out ticker) && !ticker.IsDone)
        {
            return ticker;
        }
        return null;
    }

    private Ticker Add(List<Ticker> list, float interval, int repeatCount, float delay, Action<int> onFire)
    {
        Ticker ticker = new Ticker(nextTid++, interval, repeatCount, delay, onFire);
        if (!ticker.IsDone)
        {
            tickers[ticker.Tid] = ticker;
            list.Add(ticker);
        }
        return ticker;
    }

    private void Tick(List<Ticker> list, float dt)
    {
        // A copy is walked, so callbacks may add or cancel timers; ones added now start next tick.
        foreach (Ticker ticker in list.ToArray())
        {
            if (!ticker.IsDone)
            {
                ticker.Advance(dt);
            }
        }
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (list[i].IsDone)
            {
                Ticker ticker;
                if (tickers.TryGetValue(list[i].Tid, out ticker) && ticker == list[i])
                {
                    tickers.Remove(list[i].Tid);
                }
                list.RemoveAt(i);
            }
        }
    }
}
