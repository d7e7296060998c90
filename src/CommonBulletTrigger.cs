/*
 * On any collision it vibrates, cancels the bullet's timer, kills its tweens, stops and sleeps its
 * Rigidbody, then pushes the object back to ResourceManager.
 */
using UnityEngine;
using DG.Tweening;

public class CommonBulletTrigger : MonoBehaviour
{
	[HideInInspector]
	public int tickId;

	private void OnCollisionEnter(Collision collider)
	{
		FxAudioSystem.Instance.Vibrate();

		Timer.Instance.CancelTimer(tickId);

		gameObject.transform.DOKill();
		gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
		gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		gameObject.GetComponent<Rigidbody>().Sleep();

		ResourceManager.Instance.Push(gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{

	}
}
