/*
 * Enemy with Warrior idle, run, attack and dead states but no damage state. A hit updates its
 * MonsterBlood bar and posts SHOW_SCORE with the enemy's GameObject. Setup runs on the first
 * Alive, and each Alive returns it to idle.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class KO_Warrior : KO_Enemy {
    
    MonsterBlood mBloodBox;
    /// <summary>
    /// 怪物激活 
    /// </summary>
    public override void Alive() {
        base.Alive();
        // First activation only: needs a Player-tagged object and a MonsterBlood component.
        if (!isInited) {
            player = GameObject.FindWithTag("Player").transform;            
            mStateMachine.RegisterState(new WarriorAttack(this));
            mStateMachine.RegisterState(new WarriorDead(this));            
            mStateMachine.RegisterState(new WarriorIdle(this));
            mStateMachine.RegisterState(new WarriorRun(this));

            mBloodBox = GetComponent<MonsterBlood>();
            // Hp must be set before Alive, because it becomes the bar's full value.
            mBloodBox.SetOriginBlood(Hp);
            isInited = true;
        }
        ComeState(0);
    }

    public void ApplyDamage() {
        player.SendMessage("Hurt", Damage, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 怪物被攻击
    /// </summary>
    public override void Hurt(int hurtValue) {
        base.Hurt(hurtValue);
        mBloodBox.SetBloodBox(hp);
        Facadex.Instance.SendNotification("SHOW_SCORE", gameObject);
    }
}
