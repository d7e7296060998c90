/*
 * Motorbike enemy on a route: Move tags it as a motorbike target, and bullet collisions deal
 * damage, play a metal-hit effect and sound and request the bullet's removal. Each hit requests an
 * HP display. Death disables its agent, plays a bomb sound and explosion, and requests the enemy's
 * removal.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 机车抢匪.
/// </summary>
public class MotorbikerRobber : MoveObject
{

    Animator anim;

    bool isDead = false;

    public override void Move()
    {
        base.Move();
        TType = DangerousAmbushProxy.TargetType.Motorbike;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Ignores hits after death, so a dying enemy gets no more damage or effects.
        if (isDead)
        {
            return;
        }
        if (collision.transform.CompareTag("Bullet"))
        {
            // The first contact point places the impact effect and orients it along the surface
            // normal.
            ContactPoint contactPoint = collision.contacts[0];
            Hurt(collision.transform.GetComponent<Bullet>().attackValue);
            FxAudioSystem.Instance.PlayEffect("PISTOLIMPACT", contactPoint.point, Quaternion.LookRotation(contactPoint.normal), 0.2f,0.2f);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DANGEROUSAMBUSH_METALHIT"));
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
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DANGEROUSAMBUSH_BOMB"));
        FxAudioSystem.Instance.PlayBoomEffect("FSBOMB", transform.position, this.transform.up);
        Facadex.Instance.SendNotification("DESTROY_ENEMY", this.gameObject);
    }
}
