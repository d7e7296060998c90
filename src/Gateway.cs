/*
 * Notifies ON_GATEWAY when a Player-tagged collider enters from behind.
 */
using UnityEngine;
using PureMVC.Patterns;
public class Gateway : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.CompareTag("Player"))
		{
			// 计算方向
			var hitDot = Vector3.Dot(transform.forward, other.transform.position - transform.position);
			// Negative dot: player is behind the forward axis.
			if (hitDot < 0)
				Facadex.Instance.SendNotification("ON_GATEWAY", this.gameObject);
		}
	}
}
