/*
 * Walk state for an IslandMonster state machine: on entry from another state it plays the Walk
 * animation and sends the monster toward its target, and each frame it compares the target
 * distance with the monster's threshold to request Walk or Attack.
 */
using UnityEngine;


/// <summary>走动状态</summary>
public class IslandMonsterWalk : IState
{
	private IslandMonster monster;
	
	public IslandMonsterWalk(IslandMonster monster)
	{
		this.monster = monster;
	}
	/// <summary>
	/// 得到状态ID
	/// </summary>
	public uint GetStateID() {
		return (uint)IslandMonster.StateType.Walk;
	}
	/// <summary>
	/// 进入状态
	/// </summary>
	public void OnEnter(StateMachine machine, IState preState, object param1, object param2) {
		// The first entry, with no previous state, starts no animation or navigation; only later
		// transitions do.
		if (preState != null) {
			OnEnterState();
		}
		else {
			//第一次初始化
		}
	}
	/// <summary>
	/// 每次调用Change都会调用EnterState
	/// </summary>
	private void OnEnterState() {

		monster.PlayAnimation(IslandMonster.StateType.Walk.ToString(), 1f);
		// The target position is read once here, so navigation heads to where the target was at
		// entry.
		monster.MonsterNavToTank(monster.GetTarget().position);
		
	}
	/// <summary>
	/// 状态的物理更新，只会在State为CurrentState时才会调用，建议移动人物相关代码写在这里
	/// </summary>
	public void OnFixedUpdate() {
	}
	/// <summary>
	/// 状态的每帧更新，只会在State为CurrentState时才会调用
	/// </summary>
	public void OnLateUpdate() {
	}
	/// <summary>
	/// 离开状态，每次调用ChangeState切换到其他状态都会调用
	/// </summary>
	public void OnLeave(IState nextState, object param1, object param2) {
	}
	
	/// <summary>
	/// 状态的每帧更新，只会在State为CurrentState时才会调用
	/// </summary>
	public void OnUpdate() {

		if(monster.GetTarget() != null)
		{
			// With a threshold of 5, a distance of 7 requests Walk and a distance of exactly 5
			// requests Attack.
			if(Vector3.Distance(monster.GetTarget().position,  monster.transform.position)> monster.GetMonsterDisTank())
			{
				monster.ComeState((uint)IslandMonster.StateType.Walk);
			}
			else if(Vector3.Distance(monster.GetTarget().position,  monster.transform.position)<= monster.GetMonsterDisTank())
			{
				monster.ComeState((uint)IslandMonster.StateType.Attack);
			}
		}
		
	}
}
