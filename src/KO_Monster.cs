/*
 * Melee enemy that registers five Warrior states, including the damage reaction, and keeps a
 * MonsterBlood health bar in step with its hp. It schedules ApplyDamage 0.3 s after the attack
 * clip starts and plays an audio clip when the death clip starts.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class KO_Monster : KO_Enemy {

    //血量
    MonsterBlood mBloodBox;
    /// <summary>
    /// 怪物激活
    /// </summary>
    public override void Alive() {
        base.Alive();
        if (!isInited) {
            // First activation only. It needs an object tagged Player and a MonsterBlood
            // component, and Hp must already be set because it becomes the bar's full value.
            player = GameObject.FindWithTag("Player").transform;
            mStateMachine.RegisterState(new WarriorAttack(this));
            mStateMachine.RegisterState(new WarriorDead(this));
            mStateMachine.RegisterState(new WarriorDamage(this));
            mStateMachine.RegisterState(new WarriorIdle(this));
            mStateMachine.RegisterState(new WarriorRun(this));

            mBloodBox = GetComponent<MonsterBlood>();
            mBloodBox.SetOriginBlood(Hp);
            // Makes the attack clip play once instead of looping. This indexes mAnimation, so this
            // enemy needs a legacy Animation component.
            mAnimation[StateToAnimName[StateType.Attack]].wrapMode = WrapMode.Once;
            isInited = true;
        } else {
            // On later activations the states already exist, so only the bar is reset.
            mBloodBox.Reset();
        }
        ComeState(0);
    }

    /// <summary>
    /// 怪物被攻击
    /// </summary>
    public override void Hurt(int hurtValue) {
        base.Hurt(hurtValue);
        // Only a surviving monster enters damage state 3. At 0 hp, base.Hurt has already switched
        // to state 4.
        if (hp > 0) {
            ComeState(3);
        }
        mBloodBox.SetBloodBox(hp);
    }

    public override void PlayAnimation(string AniName) {
        base.PlayAnimation(AniName);
        if (AniName == StateToAnimName[StateType.Attack]) {
            // Damage reaches the player 0.3 s into the attack animation rather than when the swing
            // begins.
            WaitToRun(0.3f, ApplyDamage);
        } else if (AniName == StateToAnimName[StateType.Dead]) {
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("ORCSCONVERSELY"));
        }
    }

    public void ApplyDamage() {
        // SendMessage calls the player's Hurt method; with DontRequireReceiver, nothing happens if
        // no component has one.
        player.SendMessage("Hurt", Damage, SendMessageOptions.DontRequireReceiver);
    }
}
