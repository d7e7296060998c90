/*
 * Pooled impact mark built on Bullet: SetShootBullet starts a timer that returns the object to the
 * pool controller after 3.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class GunBattleShootBulletFloor : Bullet {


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
}
