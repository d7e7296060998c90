/*
 * Boss enemy whose Alive registers appear, run, idle, attack, damage and dead states, enables its
 * NavMeshAgent and starts in Appear. Contact does not hurt the player; instead, PlayAnimation
 * schedules ApplyDamage through WaitToRun when the Appear or BossAttack animation starts.
 */
using UnityEngine;
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
public class KO_Boss : KO_Enemy
{
    MonsterBlood mBloodBox;

    public KO_Boss()
    {

    }

    public override void Alive()
    {
        base.Alive();
        player = GameObject.FindWithTag("Player").transform;

        mStateMachine.RegisterState(new KO_BossAttack(this));
        mStateMachine.RegisterState(new WarriorDead(this));
        mStateMachine.RegisterState(new KO_BossDamage(this));
        mStateMachine.RegisterState(new KO_BossIdle(this));
        mStateMachine.RegisterState(new KO_BossRun(this));
        mStateMachine.RegisterState(new WarriorAppearce(this));

        mBloodBox = GetComponent<MonsterBlood>();
        mBloodBox.SetOriginBlood(Hp);

        agent.enabled = true;
        ComeState((uint)StateType.Appear);
    }

    public override void Hurt(int hurtValue)
    {
        base.Hurt(hurtValue);
        // The score notification fires only while the boss survives the hit; the blood bar updates
        // either way.
        if (hp > 0)
        {
            Facadex.Instance.SendNotification("SHOW_SCORE", gameObject);
        }

        mBloodBox.SetBloodBox(hp);
    }

    public override void PlayAnimation(string AniName)
    {
        base.PlayAnimation(AniName);
        Debug.Log(AniName);
        if (AniName == StateToAnimName[KO_Enemy.StateType.Appear] || AniName == StateToAnimName[KO_Enemy.StateType.BossAttack])
        {
            WaitToRun(0.5f, ApplyDamage);
        }
    }

    public void ApplyDamage()
    {
        // Reads Damage when the delay ends, so a value KO_BossAttack sets right after starting an
        // animation is the one applied. DontRequireReceiver avoids an error if nothing handles
        // Hurt.
        player.SendMessage("Hurt", Damage, SendMessageOptions.DontRequireReceiver);
    }
}
