using UnityEngine;
using System.Collections.Generic;

public class FpsKnifeDamage : Bullet
{
	private bool doDamage;
	private int speed = 500;			// shooting speed
	private float life = 3;			// lifetime after collision of the projectile
	private int damage = 20;			// amount of damage done
	private int impactForce = 10;	// force applied to physics objects
	
	private bool impactHoles = true;	// randomly instantiate impact objects?
	
	private List<GameObject> impactObjects = new List<GameObject>();	// all the objects instantiated on impact
	
	private Vector3 velocity;		// travel vector for the projectile
	private Vector3 newPos;			// temporary position holder used for detection
	private Vector3 oldPos;			// position of projectile at last frame
	private bool hasHit;			// collision indicator
	
	
	// initialize projectile
	void Start ()
	{
		newPos = transform.position;
		oldPos = newPos;
		
		velocity = speed * transform.forward;

		// Removed after life seconds whether or not it hits anything.
		Destroy(gameObject, life);
	}
	
	void Update ()
	{
		// Once it has hit, it stops moving and waits for the Destroy timer set in Start.
		if(hasHit == true)
		{
			return;
		}
		
		newPos = newPos + (velocity * Time.deltaTime);
		
		// projectile travel
		Vector3 travelVector = newPos - oldPos;
		float travelDistance = travelVector.magnitude;
		RaycastHit hit;
		
		// raycast to detect collision on two frames
		if(travelDistance > 0 && Physics.Raycast(oldPos, travelVector, out hit, travelDistance))
		{
			newPos = hit.point;
			hasHit = true;
			
			// Impact effects are turned so their up axis follows the surface normal.
			Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			
			// applying a new hit force if the following conditions are set
			if(hit.rigidbody)
			{
				hit.rigidbody.AddForce (transform.forward * impactForce, ForceMode.Impulse);
			}
		
			if(impactHoles == true)
			{
				for (int i = 0; i < impactObjects.Count; i++) 
				{
					// An impact prefab spawns only when its name equals the tag of the object hit.
					// The list starts empty.
					if(hit.transform.tag == impactObjects[i].name)
					{
						Instantiate(impactObjects[i], hit.point, hitRotation);
					}
				}
			}
			if (hit.transform.tag!="Player"&&doDamage)
			{
				Destroy(gameObject, 1);
			}
		}
		
		// tracking the projectile's position
		oldPos = transform.position;
		transform.position = newPos;
	}
}
