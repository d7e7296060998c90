/*
 * Pooled projectile: SetShootBullet resets the enemy-hit flag, fires the rigidbody along the
 * object's forward axis and schedules its return to the pool after life seconds. On collision it
 * pushes any struck rigidbody, reports the first enemy hit through a notification with a blood
 * effect, and swaps itself for a pooled impact object when the hit tag matches an entry in
 * impactObjects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class IslandShootBullet : Bullet
{
	private Vector3 newPos, oldPos, velocity ;

	private PoolContorller mController;

	private bool isFirstEnter;
	private bool isFirstEnterFloor;
	public float impactForce = 1f;
	public List<GameObject> impactObjects = new List<GameObject >();
	public string bloodEffectName = "Blood_Main";
	public int speed = 500;
	public float life = 3f;

	void Start() {
		mController = GameMgr.Instance.GetPoolController();
	}
	public void SetShootBullet()
	{
		isFirstEnter = false;
		// With the default speed of 500, the body starts at 500 units per second along its forward
		// axis.
		this.gameObject.GetComponent<Rigidbody>().velocity = transform.forward * speed;
		StartCoroutine (RecycleSelf ());
	}


	IEnumerator RecycleSelf () 
	{
		yield return new WaitForSeconds (life);

		mController.Recycle(this.gameObject, true);
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (collision.rigidbody)
		{
			collision.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
		}
		switch(collision.gameObject.tag)
		{
		case "Enemy":
			// The flag keeps one shot from reporting an enemy more than once until SetShootBullet
			// resets it.
			if(!isFirstEnter)
			{
				isFirstEnter = true;
				Facadex.Instance.SendNotification("SHOOT_ON",collision.gameObject);
				
				
				ContactPoint hitPoint = collision.contacts[0];
				FxAudioSystem.Instance.PlayEffectPoolGame(bloodEffectName,hitPoint.point,Quaternion.Euler(hitPoint.normal),0.6f,1.0f,mController);
				
				mController.Recycle (gameObject, true);		
			}
			break;					
		}
		//撞到树木,烟灰等的时候
		for(int i = 0; i < impactObjects.Count; i++)
		{
			// Each impactObjects entry's name serves both as the tag to match and as the pool key
			// passed to GetObject.
			if(collision.transform.tag == impactObjects[i].name)
			{
				Quaternion rot = Quaternion.FromToRotation(Vector3.up,collision.contacts[0].normal);
				GameObject go = mController.GetObject(impactObjects[i].name, false);
				go.transform.position = collision.contacts[0].point;
				go.transform.rotation = rot;
				go.GetComponent<ShootBulletFloor>().SetShootBullet();
				mController.Recycle(this.gameObject, true);
			}
		}
	}
}
