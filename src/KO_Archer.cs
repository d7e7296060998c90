/*
 * Ranged enemy that, on Alive, caches the player, finds its held arrow model, registers shoot,
 * dead and idle states, and starts idle. ShowArrow reveals the held arrow. SpawnArrow hides it and
 * fires a pooled arrow at the player, and that arrow returns to the pool on the Bullet's recycle
 * event or when a timer fires. Hurt updates the blood bar and reports the hit for scoring.
 */
using UnityEngine;

public class KO_Archer : KO_Enemy
{
    Transform animArrow;

    MonsterBlood mBloodBox;

    public KO_Archer()
    {

    }

    public override void Alive()
    {
        base.Alive();
        bufferPool = new PoolContorller();
        player = GameObject.FindWithTag("Player").transform;
        // The search includes inactive children and keeps the first match; if no child is named
        // Undead_Arrow, the line after the loop throws.
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            if (child.name == "Undead_Arrow")
            {
                animArrow = child;
                break;
            }
        }
        animArrow.gameObject.SetActive(false);

        mStateMachine.RegisterState(new WarriorShoot(this));
        mStateMachine.RegisterState(new WarriorDead(this));
        mStateMachine.RegisterState(new KO_ArcherIdle(this));

        mBloodBox = GetComponent<MonsterBlood>();
        mBloodBox.SetOriginBlood(Hp);

        if (!bufferPool.IsRegister("Undead_Arrow"))
        {
            bufferPool.Register(Resources.Load<GameObject>("Prefab/Model/KillOrcs/Undead_Arrow"), 0, false);
        }
        ComeState((uint)StateType.Idle);
    }

    /// <summary>
    /// 生成箭
    /// </summary>
    public void SpawnArrow()
    {
        GameObject arrow = bufferPool.GetObject("Undead_Arrow", false);
        arrow.transform.position = animArrow.position;

        // Aims 0.7 units above the player's pivot, then launches the arrow along that direction at
        // speed 50.
        Vector3 target = player.position + new Vector3(0, 0.7f, 0);

        arrow.transform.LookAt(target);
        Bullet bullet = arrow.GetComponent<Bullet>();
        bullet.attackValue = this.Damage;
        // Recycle removes this handler again, so reused arrows do not collect handlers across
        // flights.
        bullet.RecycleEvent += Recycle;
        bullet.tickId = global::Timer.Instance.AddScaleTimer(0f, 1, 4f, (id) =>
        {
            Recycle(arrow);
        }).Tid;
        arrow.GetComponent<Rigidbody>().velocity = arrow.transform.forward * 50;

        animArrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示箭
    /// </summary>
    public void ShowArrow()
    {
        animArrow.gameObject.SetActive(true);
    }

    /// <summary>
    /// 回收箭
    /// </summary>
    /// <param name="arrow"></param>
    void Recycle(GameObject arrow)
    {
        arrow.GetComponent<Bullet>().RecycleEvent -= Recycle;
        arrow.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bufferPool.Recycle(arrow, false);
    }

    public override void Hurt(int hurtValue)
    {
        base.Hurt(hurtValue);
        // Runs after base.Hurt so the bar shows the reduced hp.
        mBloodBox.SetBloodBox(hp);
        Facadex.Instance.SendNotification("SHOW_SCORE", gameObject);
    }
}
