/*
 * Bullet moved by hand each frame instead of by physics. SetShootBullet arms it with velocity 500
 * along its forward axis and starts a 1-second recycle timer. Update advances the position and
 * raycasts the path travelled, so a fast bullet still registers thin colliders it would otherwise
 * pass in one frame. The first non-Player hit stops it. Local bullets ("ShootBullet") report Enemy
 * hits and spawn blood, while remote bullets ("RemoteBullet") skip those effects. Both kinds spawn
 * matching pooled impact objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GunBattleShootBullet : Bullet {
	
	public float impactForce = 1;
	public string bloodEffectName = "Blood_Main";
	public List<GameObject> impactObjects = new List<GameObject>(); 
	
	private Vector3 newPos;
	private Vector3 oldPos;
	private Vector3 velocity;
	
	private int speed = 500;
	private float life = 1;
	
	private PoolContorller mController;
	private bool isFirstEnter = false;
	private bool isFirstEnterFloor = false;
	private bool isOtherShoot = false;
	/// <summary>
	/// Starts true so Update does nothing until SetShootBullet arms the bullet.
	/// </summary>
	private bool hasHit = true;
	private RaycastHit hitInfo;
	// Use this for initialization
	void Start () {
		mController = GameMgr.Instance.GetPoolController ();
	}

	public void SetShootBullet(string name)
	{
		Debug.Log ("SetShootBullet: " + name);
		// Any other name leaves isOtherShoot at its previous value.
		if (name == "ShootBullet") {
			isOtherShoot = false;
		} else if (name == "RemoteBullet") {
			isOtherShoot = true;
		}
		newPos = this.transform.position;
		oldPos = newPos;
		// At 500 units per second and 60 frames per second, each frame moves about 8.3 units.
		velocity = speed * transform.forward;
		isFirstEnter = false;
		hasHit = false;
		
		StartCoroutine(RecycleSelf());
		
	}
	
	IEnumerator RecycleSelf()
	{
		yield return new WaitForSeconds (life);
		mController.Recycle (this.gameObject, true);
	}
	
	void Update () 
	{
		if (hasHit) {
			return;
		}
		newPos += velocity * Time.deltaTime;
		Vector3 dist = newPos - oldPos;
		float distance = dist.magnitude;

		if (distance > 0) {
			Debug.Log ("打到distance: ");
			hitInfo = new RaycastHit ();
			// The ray starts at oldPos, follows this frame's movement and is limited to its
			// length, so only surfaces on the travelled path count.
			if (Physics.Raycast (oldPos, dist, out hitInfo, distance)) {
				Debug.Log ("hitInfo.transform.tag: " + hitInfo.transform.tag);
				// A Player-tagged hit is ignored, and the bullet moves on past it.
				if (hitInfo.transform.tag == "Player") {
					oldPos = newPos;
					this.transform.position = newPos;
					return;
				}
				// Snaps the bullet to the surface so it ends where it hit.
				newPos = hitInfo.point;
				hasHit = true;
				Debug.Log ("打到hasHit "+ hitInfo.transform.tag);
				// Maps the up axis onto the surface normal, orienting the impact objects placed
				// below.
				Quaternion rotation = Quaternion.FromToRotation (Vector3.up, hitInfo.normal);
				if (hitInfo.transform.tag == "Boss") {
					// A Boss hit is only recycled, with no notification or blood.
					if (!isFirstEnter && !isOtherShoot) {
						Debug.Log ("打到人Boss");
						isFirstEnter = true;

						mController.Recycle (this.gameObject, true);
					}
				} else if (hitInfo.transform.tag == "Enemy") {
					if (!isFirstEnter && !isOtherShoot) {
						Debug.Log ("打到敌人Enemy");
						isFirstEnter = true;


						// When the collider carries GunBattleBeShootObj, its parentObj is reported
						// instead, so a hit on a part counts for the owning object.
						if (hitInfo.transform.gameObject.GetComponent<GunBattleBeShootObj>() != null) {
							Facadex.Instance.SendNotification ("SHOOT_ON", hitInfo.transform.gameObject.GetComponent<GunBattleBeShootObj>().parentObj);

						} else {
							Facadex.Instance.SendNotification ("SHOOT_ON", hitInfo.transform.gameObject);
							
						}

						
						
						FxAudioSystem.Instance.PlayEffectPoolGame (bloodEffectName, hitInfo.point, Quaternion.Euler (hitInfo.normal), 0.6f, 1, mController);
						
						mController.Recycle (this.gameObject, true);
					}
				} else if (hitInfo.transform.tag == "Floor") {
					if (!isFirstEnter && !isOtherShoot) {
						Debug.Log ("打到Floor");
						isFirstEnter = true;
						mController.Recycle (this.gameObject, true);
					}
				}
				
				// Runs for local and remote bullets alike, matching the hit tag against template
				// names; each match takes one object from the pool.
				for (int i = 0; i < impactObjects.Count; i++) {
					if (hitInfo.transform.tag == impactObjects[i].name)
					{
						GameObject impactObj = mController.GetObject(impactObjects[i].name, false);
						impactObj.transform.position = hitInfo.point;
						impactObj.transform.rotation = rotation;
						// That component's SetShootBullet returns the impact object to the pool
						// after 3.5 seconds.
						impactObj.GetComponent<GunShootBulletFloor>().SetShootBullet();
						mController.Recycle (this.gameObject, true);
					}
				}



				
			}
		}
		// The transform still holds last frame's position here, so oldPos lags a frame: after
		// moving p0 to p1, the next ray runs from p0 to p2.
		oldPos = this.transform.position;
		this.transform.position = newPos;
		
		
	}
	
	
	
	
	
}
