/*
 * A pooled pickup whose lifetime counts down only while BuffSystem holds it. Begin stores the
 * target and registers the pickup with BuffSystem. Tick drains lifeTime and, once it reaches zero
 * after Begin, Exit unregisters it and starts a timer of SpawnInterval that calls Alive again.
 */
using DG.Tweening;
using UnityEngine;

public class BaseBuff : MonoBehaviour, IPeriod
{
    public enum BUFFType
    {
        Defend,
        Accelerate,
        Move,
        Recover
    }

    public float lifeTime;
    protected bool m_Active = true;

    protected bool isBegin = false;
    protected GameObject m_Target;
    protected PoolContorller _pool;

    private float spawnInterval;
    private int timerID;
    public float SpawnInterval
    {
        get
        {
            return spawnInterval;
        }

        set
        {
            spawnInterval = value;
        }
    }

    float lTime;
    public bool isDestroy;

    public virtual void Alive()
    {
        // lTime keeps the configured duration: a lifeTime at or above it is stored, and a smaller,
        // drained one is reset. For example, lifeTime 10 sets lTime to 10; after ticking down to
        // -0.01, the next Alive restores 10.
        if (lifeTime >= lTime)
        {
            lTime = lifeTime;
        }
        else
        {
            lifeTime = lTime;
        }

        if (_pool == null)
        {
            _pool = GameMgr.Instance.GetPoolController();
        }
    }

    public virtual void Begin(GameObject target)
    {
        isBegin = true;
        m_Target = target;
        BuffSystem.Instance._buffSystem.Add(this);
    }

    public virtual void Exit()
    {
        isBegin = false;

        BuffSystem.Instance._buffSystem.Remove(this);
        
        timerID = Timer.Instance.AddScaleTimer(0, 1, spawnInterval, (id) =>
        {
            Alive();
        }).Tid;
    }

    public virtual void Tick()
    {
        lifeTime -= Time.deltaTime;
        // isBegin keeps Exit from running before Begin or more than once after it.
        if (lifeTime <= 0f && isBegin)
        {
            m_Active = false;
            Exit();
        }
    }

    private void OnDestroy()
    {
        // Cancels a pending re-activation so it cannot call Alive on a destroyed object.
        Timer.Instance.CancelTimer(timerID);
    }
}
