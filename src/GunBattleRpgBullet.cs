/*
 * Rocket projectile built on Bullet. SetActive plays the launch sound and starts a 20-second
 * timer, after which the rocket is slept and returned to the pool with no explosion. Its first
 * collision with an Enemy- or Floor-tagged object explodes it once, guarded by isFirstEnter: it
 * sends a notification, spawns a copy of the effect template, sleeps the Rigidbody and recycles
 * itself. Enemy hits also spawn pooled blood at the contact point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GunBattleRpgBullet : Bullet {

	public GameObject mEffect;
	public AudioClip takeInAudio;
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
		// The template stays hidden; explosions show Instantiate copies of it.
		mEffect.SetActive (false);
	}
	
	public void SetActive()
	{
		FxAudioSystem.Instance.PlayAudio(takeInAudio);

		// Cleared so a pooled rocket can explode again after reuse.
		isFirstEnter = false;
		StartCoroutine (RecycleSelf ());
	}
	
	IEnumerator RecycleSelf()
	{
		// The timeout path sends no notification and spawns no effect.
		yield return new WaitForSeconds (life);
		this.gameObject.GetComponent<Rigidbody> ().Sleep ();
		mController.Recycle (this.gameObject, true);
	}
	
	public void OnCollisionEnter(Collision collision) 
	{
		// Any struck body gets an impulse along the rocket's forward axis, including tags that do
		// not explode it.
		if(collision.rigidbody)
		{
			collision.rigidbody.AddForce(transform.forward * impactForce,  ForceMode.Impulse);
		}
		 
		switch (collision.gameObject.tag) {
			case "Enemy":
				if (!isFirstEnter) {
					isFirstEnter = true;
					// SHOOT_ON carries the struck GameObject, while the floor case carries only
					// the rocket's position.
					Facadex.Instance.SendNotification ("SHOOT_ON", collision.gameObject);
					ContactPoint aContacts = collision.contacts[0];
					FxAudioSystem.Instance.PlayEffectPoolGame(bloodEffectName, aContacts.point, Quaternion.Euler(aContacts.normal), 0.6f, 1, mController);
					GameObject instantiatedExplosionPrefab = GameObject.Instantiate (mEffect);
					instantiatedExplosionPrefab.transform.position = this.transform.position;
					instantiatedExplosionPrefab.SetActive (true);
					this.gameObject.GetComponent<Rigidbody>().Sleep();
					mController.Recycle (this.gameObject, true);
				}
				break;
			case "Floor":
				if (!isFirstEnter) {
					isFirstEnter = true;
					Facadex.Instance.SendNotification("SHOOT_ON_FLOOR", this.transform.position);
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
