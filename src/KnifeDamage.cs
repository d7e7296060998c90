/*
 * Moves a projectile forward in straight steps and raycasts each step, so that fast movement
 * cannot skip past colliders between frames. Start sets the velocity and destroys the object after
 * life seconds. On the first hit, Update stops the knife at the contact point, pushes any
 * rigidbody it hit, and spawns the matching impact prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
public class KnifeDamage : Bullet
{
	bool doDamage;
	int speed = 500;
	Vector3 velocity;
	Vector3 newPos;
	Vector3 oldPos;
	float life = 3.0f;
	int damage = 20;
	bool hasHit;
	
	int impactForce = 10;
	bool impactHoles = true;
	List<GameObject> impactObjects = new List<GameObject>();
    private void Start()
    {
        newPos = transform.position;
        oldPos = newPos;
        // At speed 500 and 60 frames per second, each frame moves about 8.3 units.
        velocity = speed * transform.forward;
        Destroy(gameObject, life);
    }
	void Update () {
      
		if (hasHit) {
			return;
		}
		newPos += velocity * Time.deltaTime;

		// Detect 
		Vector3 moveDir = newPos - oldPos;
		float moveDist = moveDir.magnitude;
		if (moveDist > 0.0f) {
			RaycastHit hit;
			if (Physics.Raycast(oldPos, moveDir, out hit, moveDist)) {
			
            
                newPos = hit.point;
				hasHit = true;

				// Direction from collision point.
				Quaternion hitDir = Quaternion.FromToRotation(Vector3.up,hit.normal);
				
				// Apply force 
				if (hit.rigidbody) {
					hit.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
				}

				// Instantiate decals
				if (impactHoles) {
					for (int i=0;i<impactObjects.Count;i++) {
						// A decal prefab is chosen when its name equals the tag of the object that
						// was hit.
						if (hit.transform.tag == impactObjects[i].name) {
							Instantiate(impactObjects[i],hit.point,hitDir);
						}
					}			
				}

                if (hit.transform.tag != "Player")
                {
                    if(doDamage)
                        Destroy(gameObject,1);
				}
			}
		}
		// oldPos is read before the move, so the next ray starts from where the knife actually is.
		oldPos = transform.position;
		transform.position = newPos;		
	}
}
