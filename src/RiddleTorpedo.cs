/*
 * Torpedo that recycles itself on any collision, whatever the tag.
 */
using UnityEngine;

public class RiddleTorpedo : Bullet
{	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.CompareTag ("Fruit")){
		}
		Recycle ();
	}
}
