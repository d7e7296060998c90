/*
 * Walking robber enemy: Move tags it as a person target and caches its Animator, and bullet
 * collisions deal damage, play a blood effect and request the bullet's removal. Each hit requests
 * an HP display. Death disables the agent, sets the animator's Die flag and schedules a timer
 * whose callback requests the enemy's removal, keeping the timer id in TimerId.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 抢匪.
/// </summary>
[RequireComponent(typeof(Animator))]
public class Robber : MoveObject
{
    Animator anim;

    bool isDead = false;

    public override void Move()
    {
        base.Move();
        TType = DangerousAmbushProxy.TargetType.Man;
        if (!anim)
        {
            anim = GetComponent<Animator>();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (isDead)
        {
            return;
        }
        if (collision.transform.CompareTag("Bullet"))
        {
            ContactPoint contactPoint = collision.contacts[0];
            Hurt(collision.transform.GetComponent<Bullet>().attackValue);
            FxAudioSystem.Instance.PlayEffect("BLOODSQUIRT", contactPoint.point, Quaternion.LookRotation(contactPoint.normal), 0.2f,0.3f);
            Facadex.Instance.SendNotification("DESTROY_BULLET", collision.gameObject);
        }

    }

    public override void Hurt(float damage)
    {
        base.Hurt(damage);
        Facadex.Instance.SendNotification("SHOW_HP", this.gameObject);
    }

    public override void Dead()
    {
        base.Dead();
        isDead = true;
        GetComponent<NavMeshAgent>().enabled = false;
        // anim is cached only in Move, so death must follow Move.
        anim.SetBool("Die", true);
        TimerId = Timer.Instance.AddScaleTimer(0f, 1, 2.5f, (id) =>
        {
            Facadex.Instance.SendNotification("DESTROY_ENEMY", this.gameObject);
        }).Tid;
    }

}
