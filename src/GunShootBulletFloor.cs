/*
 * Networked timed impact mark: SetShootBullet returns it to the pool after 3.5 seconds;
 * GunBattleShootBullet uses it for impact objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class GunShootBulletFloor : NetworkBehaviour {

	
	private PoolContorller mController;
	private bool isFirstEnter = false;
	private float life = 3.5f;
	// Use this for initialization
	void Start () {
		mController = GameMgr.Instance.GetPoolController ();
	}
	
	public void SetShootBullet()
	{
		isFirstEnter = false;
		StartCoroutine(RecycleSelf());
		
	}
	
	IEnumerator RecycleSelf()
	{
		yield return new WaitForSeconds (life);
		mController.Recycle (this.gameObject, true);
	}

	#region UNET



	void UNetVersion () {
		
	}
	
	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		// Returning false reports that nothing changed, so no sync data is written, and
		// OnDeserialize reads nothing.
		bool isReturn = false;
		return isReturn;
	}
	
	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{


	}
	#endregion




}
