/*
 * Grenade projectile that explodes once, either 3 seconds after SetActive or on its first
 * collision with an Enemy-tagged object, whichever comes first. Both paths share isFirstEnter, so
 * only one explosion happens per activation. An explosion sends SHOOT_ON_FLOOR with a position,
 * spawns a copy of the effect template at the grenade, sleeps the Rigidbody and hands the object
 * back to the pool controller cached in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GunBattleGrenadeBullet : MonoBehaviour {



	public GameObject mEffect;
	public float impactForce = 1;
	public string bloodEffectName = "Blood_Main";
	private Vector3 newPos;
	private Vector3 oldPos;
	private Vector3 velocity;

	private int speed = 500;
	private float life = 20;

	private PoolContorller mController;
	private bool isFirstEnter = false;
	private bool isFirstEnterFloor = false;
	// Use this for initialization
	void Start () {
		mController = GameMgr.Instance.GetPoolController ();
		// The template stays hidden, and each explosion activates a fresh Instantiate copy of it.
		mEffect.SetActive (false);
	}
	
	public void SetActive()
	{
		// Cleared here so a pooled grenade can explode again after reuse.
		isFirstEnter = false;
		StartCoroutine (RecycleSelf ());
	}
	
	IEnumerator RecycleSelf()
	{
		yield return new WaitForSeconds (3);

		// Skipped when a collision has already exploded this grenade.
		if (!isFirstEnter) {
			isFirstEnter = true;
			Facadex.Instance.SendNotification ("SHOOT_ON_FLOOR", this.transform.position);
			GameObject instantiatedExplosionPrefab = GameObject.Instantiate (mEffect);
			instantiatedExplosionPrefab.transform.position = this.transform.position;
			instantiatedExplosionPrefab.SetActive (true);
			this.gameObject.GetComponent<Rigidbody>().Sleep();
			mController.Recycle (this.gameObject, true);
		}

	}
	
	public void OnCollisionEnter(Collision collision) 
	{
		// Any struck body gets an impulse along the grenade's forward axis, whatever its tag.
		if(collision.rigidbody)
		{
			collision.rigidbody.AddForce(transform.forward * impactForce,  ForceMode.Impulse);
		}
		
		switch (collision.gameObject.tag) {
			case "Enemy":
				if (!isFirstEnter) {
					isFirstEnter = true;
					// Even an enemy hit sends the floor notification, carrying the enemy's
					// position rather than the grenade's.
					Facadex.Instance.SendNotification("SHOOT_ON_FLOOR", collision.transform.position);
					// Only the first contact point places the blood effect.
					ContactPoint aContacts = collision.contacts[0];
					FxAudioSystem.Instance.PlayEffectPoolGame(bloodEffectName, aContacts.point, Quaternion.Euler(aContacts.normal), 0.6f, 1, mController);
					GameObject instantiatedExplosionPrefab = GameObject.Instantiate (mEffect);
					instantiatedExplosionPrefab.transform.position = this.transform.position;
					instantiatedExplosionPrefab.SetActive (true);
					this.gameObject.GetComponent<Rigidbody>().Sleep();
					mController.Recycle (this.gameObject, true);
				}
				break;
		}
	}






}
