/*
 * Boss ranged attack state. On entry it stops the NavMeshAgent, plays the Attack animation and
 * starts a loop through GameMgr that throws a pooled stone at the target 0.9 seconds after entry
 * and then every 2.6 seconds. The loop keeps going while the state is active, the boss is alive
 * and the tank has health. Each stone is a StoneBullet given the boss's pool and power, so damage
 * is dealt when the stone reaches the player. OnUpdate sends the boss back to Patrol when the
 * target leaves the level's bossDisPlayer range and keeps turning it toward the target. When the
 * tank's health reaches zero, the boss returns to Stand.
 */
using UnityEngine;
using System.Collections;

public class TitanMonsterBossAttack : IState
{

    private TitanMonster monster;
    public TitanMonsterBossAttack(TitanMonster monster) { this.monster = monster; }
    public uint GetStateID() { return (uint)TitanMonster.StateType.BossAttack; }

    bool isEnter;
    GameObject weapon;
    float angle = 60;
    Vector3 weaponVec = new Vector3(0, 0, 0);
    public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
    {
        if (preState != null)
        {
            monster.mNavmeshAgent.isStopped = true;
            monster.PlayAnimation(TitanMonster.StateType.Attack.ToString());
            isEnter = true;
            GameMgr.Instance.SetGameCoroutine(AttackTank());
        }
    }

    IEnumerator AttackTank()
    {
        //Blood击打坦克
        yield return new WaitForSeconds(0.9022989f);
        if (monster.GetTargetBlood() > 0 && isEnter)
        {
            this.Weapon();
        }
        // isEnter is checked after each wait, so a throw is skipped once OnLeave has cleared it.
        while (isEnter && monster.GetBlood() > 0 && monster.GetTargetBlood() > 0)
        {
            yield return new WaitForSeconds(2.616667f);
            if (monster.GetTargetBlood() > 0 && isEnter)
            {
                this.Weapon();
            }
        }
        if (monster.GetTargetBlood() <= 0 && isEnter)
        {
            monster.ComeState((uint)TitanMonster.StateType.Stand);
        }
    }

    private void Weapon()
    {
        //unity 神坑 添加音效至代码里
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("HUNTINGTHROWSTONE"));
        // Takes a stone from the boss's pool, using the stone prefab's name as the key, and places
        // it at the boss's throw point.
        weapon = monster.GetBufferPool().GetObject(monster.GetStoneWeapon().name, false, true);     //从预设库中取对象
        weapon.transform.position = monster.bossWeaponBirthPlace.position;                         //设置出生位置
        weapon.SetActive(true);
        weapon.GetComponent<StoneBullet>().OnBullet(monster.GetBufferPool(), monster.GetPower());
        // Aims 1.3 units above the target's position, and the velocity is this offset plus 5 along
        // the stone's up axis. For example, a target 10 units ahead at the same height as that aim
        // point, with the stone's up axis pointing straight up, gives a velocity of (10, 5, 0).
        weaponVec = new Vector3(monster.GetTarget().position.x - weapon.transform.position.x, (monster.GetTarget().position.y + 1.3f - weapon.transform.position.y), monster.GetTarget().position.z - weapon.transform.position.z);
        weapon.GetComponent<Rigidbody>().velocity = weaponVec + weapon.transform.up * 5;

    }


    private void RotationAngle()
    {
        // Unlike the melee state, the angle here is recomputed every frame before deciding whether
        // to turn.
        angle = Vector3.Angle(monster.transform.forward, (monster.GetTarget().position - monster.transform.position).normalized);
        if (angle > 20)
        {
            monster.transform.rotation = Quaternion.Slerp(monster.transform.rotation, GetLookAtEuler(monster.transform, monster.GetTarget().position), Time.deltaTime * 2);
        }
    }
    
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        Vector3 vector = targetPoint - originalObj.position;
        Quaternion rotation = Quaternion.LookRotation(vector);
        return rotation;
    }

    public void OnFixedUpdate() { }
    public void OnLateUpdate() { }
    public void OnLeave(IState nextState, object param1, object param2)
    {
        isEnter = false;
        GameMgr.Instance.StopGameCoroutine(AttackTank());
    }
    public void OnUpdate()
    {

        if (monster.GetTarget() != null)
        {
            if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) > monster.GetProxy().LevelBoard.bossDisPlayer)
            {
                monster.ComeState((uint)TitanMonster.StateType.Patrol);
            }
            else if (Vector3.Distance(monster.GetTarget().position, monster.transform.position) <= monster.GetProxy().LevelBoard.bossDisPlayer)
            {
                monster.ComeState((uint)TitanMonster.StateType.BossAttack);
            }

            RotationAngle();
        }

    }
}
