/*
 * Runs the attack state of a standing enemy. Entry plays the attack animation, fires once and
 * stops movement. Each OnUpdate casts a ray toward the player: if the ray hits the player and they
 * are within AttackDis, the enemy keeps firing every FireRate seconds while turning toward them.
 * If the player is hit but farther away, it switches to Chase. If the ray misses, it switches to
 * Homing.
 */
using UnityEngine;

public class PB_SAttackState : IState
{

	private PB_StandEnemy mEnemy;

	/// <summary>
	/// Seconds accumulated since the last shot. It is not reset on entry, so time left over from an
	/// earlier attack counts toward the next shot.
	/// </summary>
	private float attackTime;
    public PB_SAttackState(PB_StandEnemy enemy)
	{
		mEnemy = enemy;
	}
	public uint GetStateID()
	{
		return (uint)PB_StandEnemy.StateType.Attack;
	}
	public void OnEnter(StateMachine machine, IState preState, object param1, object param2)
	{
		// With no previous state, entry does nothing.
		if (preState != null)
		{
			OnEnterState();
		}
		else
		{

		}
	}
	private void OnEnterState()
	{
        mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Attack]);
        mEnemy.Shoot();
        mEnemy.StopMove();
	}
	
	public void OnFixedUpdate()
	{
	}

	public void OnLateUpdate()
	{
	}

	public void OnLeave(IState nextState, object param1, object param2)
	{
	}

	public void OnUpdate()
	{
		if (mEnemy.transform != null)
		{
            // The full 3D distance between the pivots, compared with AttackDis inclusively.
            float distance = Vector3.Distance(mEnemy.GetTarget().position, mEnemy.transform.position);

            if (DetectPlayer())
            {
                if (distance <= mEnemy.AttackDis)
                {
                    Attack();
                }
                else
                {
                    mEnemy.ComeState((uint)PB_StandEnemy.StateType.Chase);
                }
            }
            else
            {
                mEnemy.ComeState((uint)PB_StandEnemy.StateType.Homing);
            }
        }
	}
    private void Attack()
    {
        attackTime += Time.deltaTime;
        // For example, with FireRate 2 at 60 fps a shot fires about every 120 frames; the counter
        // then restarts at 0.
        if (attackTime >= mEnemy.FireRate)
        {
            attackTime = 0;
            mEnemy.PlayAnimation(mEnemy.StateToAnimName[PB_StandEnemy.StateType.Attack]);
            mEnemy.Shoot();
        }

        //自己写的角色旋转.使敌人面向玩家
        float dot = Vector3.Angle(mEnemy.transform.forward, (mEnemy.GetTarget().position - mEnemy.transform.position).normalized);
        if (dot > 12)
        {
            // Slerp with t = deltaTime × 2 covers about 3% of the remaining turn per frame at 60
            // fps, so the turn slows as it closes.
            mEnemy.transform.rotation = Quaternion.Slerp(mEnemy.transform.rotation, GetLookAtEuler(mEnemy.transform, mEnemy.GetTarget().position), Time.deltaTime * 2);
        }
    }
    public Quaternion GetLookAtEuler(Transform originalObj, Vector3 targetPoint)
    {
        // The resulting rotation's forward points from the object to the target, including any
        // vertical tilt.
        Vector3 v = targetPoint - originalObj.position;
        //欧拉角代表了旋转物体初始方向向量到目标方向向量的旋转，也就是说使初始向量与目标向量重合
        Quaternion toRotation = Quaternion.LookRotation(v);
        return toRotation;
    }

    //Found the player
    private bool DetectPlayer()
    {
        // The eye point is 4 units above the enemy, aimed 1 unit above the player. The ray is
        // limited to 100 units and ignores the EnemyMan layer. No view-angle test is made here.
        Vector3 start = new Vector3(mEnemy.transform.position.x, mEnemy.transform.position.y + 4, mEnemy.transform.position.z);
        Vector3 end = new Vector3(mEnemy.GetTarget().position.x, mEnemy.GetTarget().position.y + 1, mEnemy.GetTarget().position.z);
        Vector3 dir = end - start;
        RaycastHit hit;
        //If can ray the player,then change the state to fire state.
        if (Physics.Raycast(start, dir.normalized, out hit, 100, ~(1 << LayerMask.NameToLayer("EnemyMan"))))
        {
            if (hit.collider.CompareTag("Player"))
            {
                return true;
            }
        }
        return false;
    }
}
