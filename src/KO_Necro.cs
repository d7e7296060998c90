/*
 * Enemy using Warrior idle, run, attack and dead states but no damage state, so a hit only updates
 * its MonsterBlood bar and posts SHOW_SCORE. Setup runs on the first Alive; every Alive then
 * returns it to idle.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class KO_Necro : KO_Enemy {

    MonsterBlood mBloodBox;
    /// <summary>
    /// 怪物激活 
    /// </summary>
    public override void Alive() {
        base.Alive();
        if (!isInited) {
            // First activation only: needs a Player-tagged object, a MonsterBlood component and Hp
            // already set as the full bar value.
            player = GameObject.FindWithTag("Player").transform;
            mStateMachine.RegisterState(new WarriorAttack(this));
            mStateMachine.RegisterState(new WarriorDead(this));
            mStateMachine.RegisterState(new WarriorIdle(this));
            mStateMachine.RegisterState(new WarriorRun(this));

            mBloodBox = GetComponent<MonsterBlood>();
            mBloodBox.SetOriginBlood(Hp);
            isInited = true;
        }
        ComeState(0);
    }

    /// <summary>
    /// Sends Damage to the player's Hurt method through SendMessage.
    /// </summary>
    public void ApplyDamage() {
        player.SendMessage("Hurt", Damage, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 怪物被攻击
    /// </summary>
    public override void Hurt(int hurtValue) {
        base.Hurt(hurtValue);
        mBloodBox.SetBloodBox(hp);
        // The enemy's own GameObject is passed as the notification body.
        Facadex.Instance.SendNotification("SHOW_SCORE", gameObject);
    }
}
