/*
 * Fires pooled gift projectiles from the ShootPoint child with a half-second cooldown. Start
 * builds a BoxGun from the ChristmasGift prefab, and Shot forwards to it while isOn is false. Each
 * shot grows the gift to full size, pushes it with a ConstantForce and recycles it after three
 * seconds or on a trigger hit.
 */
using UnityEngine;
using DG.Tweening;

public class GiftGunController : MonoBehaviour {
	ParticleSystem emitter;

	bool isOn;


	Gun gun;

    class Gun : MonoBehaviour
	{
		public virtual void Shot(){
		}
		public virtual void Stop()
		{
			
		}
	}

	class BoxGun : Gun{
		public BoxGun(GameObject bullet,Transform sp){
			Debug.Log (bullet.name);
			pool = new BufferPool(bullet, Battle_ChristmasGiftMgr.Instance.pool, 3);
			// Takes one instance just to read the prefab's scale, then returns it to the pool.
			GameObject go = pool.GetObject ();
			origialSca = go.transform.localScale;
			pool.Recycle (go);
			shotPoint = sp;
			lastTime = Time.timeSinceLevelLoad;
		}
		Transform shotPoint;

		BufferPool pool;

		float lastTime;

		float coldTime = 0.5f;

		Vector3 origialSca;

		public override void Shot ()
		{
			base.Shot ();
			if (Time.timeSinceLevelLoad - lastTime >= coldTime) {
				FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_BALLTHROW"));
				GameObject go = pool.GetObject ();
				go.transform.position = shotPoint.position;
				go.transform.rotation = shotPoint.rotation;
				go.transform.localScale = origialSca * 0.3f;

				go.transform.DOScale(origialSca,0.5f);

				// ConstantForce.force is in world space, so the push keeps the shot point's
				// direction even though the next line gives the gift a random yaw.
				go.GetComponent<Rigidbody>().GetComponent<ConstantForce>().force = go.transform.forward*100f;
				go.transform.rotation = Quaternion.Euler(0f,Random.Range(0f,85f),0f);

				if(!go.GetComponent<BoxBullet>())
				{
				go.AddComponent<BoxBullet>();
				}
				// RecycleBullet removes this handler again, so a reused bullet holds one
				// subscription per shot instead of piling them up.
				go.GetComponent<Bullet>().RecycleEvent += this.RecycleBullet;
				go.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0f,1,3f,(id)=>{
					RecycleBullet(go);
				}).Tid;
				lastTime = Time.timeSinceLevelLoad;
			}
		}

		void RecycleBullet(GameObject rBullet)
		{
			rBullet.GetComponent<Bullet> ().RecycleEvent -= this.RecycleBullet;
			// Clearing the force, velocity and scale tween makes a reused bullet start still and
			// at the scale set in Shot.
			rBullet.GetComponent<Rigidbody>().GetComponent<ConstantForce>().force = Vector3.zero;
			rBullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
			rBullet.transform.DOKill();
			pool.Recycle (rBullet);
		}

		public override void Stop ()
		{
			base.Stop ();
		}

	}

	class BoxBullet : Bullet{
		void OnTriggerEnter(Collider other){
			Recycle();
		}
	}

	void Start () {
		emitter = transform.GetChild(0).GetComponent<ParticleSystem>();
		gun = new BoxGun(Resources.Load<GameObject>("Prefab/Model/ChristmasGift/ChristmasGift"),transform.Find("ShootPoint"));
	}


	public void Shot(){
		if (!isOn) {
			gun.Shot ();
		}
	}

	public void StopShooting(){
		isOn = false;

		emitter.Simulate (0);
	}
}
