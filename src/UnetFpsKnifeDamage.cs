/*
 * Moves a projectile a straight step each frame and raycasts along the path to catch hits that a
 * fast object could skip past. On a hit it stops at the hit point, pushes any rigidbody and spawns
 * impact prefabs chosen by tag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnetFpsKnifeDamage : Bullet {
	
	bool doDamage = false;
	
	int speed = 500;
	float life = 3.0f;
	
	int damage = 20;
	int impactForce = 10;
	
	bool impactHoles = true;
	List<GameObject> impactObjects = new List<GameObject>();
	
	Vector3 newPos;
	Vector3 oldPos;
	Vector3 velocity;
	
	bool hasHit;
	
	// Use this for initialization
	void Start () {
		newPos = this.transform.position;
		oldPos = newPos;
		
		velocity = speed * transform.forward;
		
		Destroy(this.gameObject, life);
	}
	
	// Update is called once per frame
	void Update () {
		// hasHit keeps the projectile parked at the hit point until the timed Destroy from Start
		// removes it.
		if(hasHit == true) 
			return;
		
		// At speed 500 and a 0.02 s frame, newPos advances 10 units per frame.
		newPos += velocity * Time.deltaTime;
		Vector3 trajectory = newPos - oldPos;
		
		float tLength = trajectory.magnitude;
		RaycastHit hit;
		//taking from last update to this update
		if(tLength > 0 &&
		   Physics.Raycast(oldPos, trajectory, out hit, tLength)) {
			
			newPos = hit.point;
			
			hasHit = true;
			
			Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			
			if(hit.rigidbody) {
			
				hit.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
			
			}
				
			if(impactHoles) {
				
				for(int i=0; i<impactObjects.Count; i++) {
					
					// A prefab is spawned only when its name equals the hit object's tag.
					if(hit.transform.tag == impactObjects[i].name) {
						Instantiate(impactObjects[i], hit.point, hitRotation);
					}
				
				}
			}
				
			
			if(hit.transform.tag != "Player") {
				
				if(doDamage == true) {
					
					Destroy(this.gameObject, 1.0f);
				}
			}
		}
		
		// Read before the move below, so next frame's ray starts one step back and spans two
		// steps.
		oldPos = this.transform.position;
		this.transform.position = newPos;
	}
}
