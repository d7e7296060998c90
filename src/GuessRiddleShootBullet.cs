/*
 * A pooled bullet for the riddle battle that returns itself to its BufferPoolContorller on its
 * first Floor- or Bottle-tagged hit, or after life seconds. It reports the outcome through Facadex
 * notifications. The isFirstEnter flag lets only the first event recycle and notify.
 */
using UnityEngine;
using System.Collections;

public class GuessRiddleShootBullet : Bullet {

	private Vector3 velocity;
	private BufferPoolContorller mController;
	private bool isFirstEnter;
	private bool isFirstEnterFloor;
	public float life = 1.5f;

	void Start() {
	}
	/// <summary>
	/// Must be called on each reuse from the pool, since it resets isFirstEnter and starts a new
	/// timeout.
	/// </summary>
	public void SetShootBullet(BufferPoolContorller controller) {
		mController = controller;
		isFirstEnter = false;
		StartCoroutine(RecycleSelf());
	}

	IEnumerator RecycleSelf()
	{
		yield return new WaitForSeconds(life);
		if (!isFirstEnter)
		{
			mController.Recycle(gameObject, true);
			Facadex.Instance.SendNotification("GUESSRIDDLERECYCLE");
		}
	}

	public void OnCollisionEnter(Collision collision)
	{

		Debug.Log("OnCollisionEnter On " + collision.gameObject.name); 
		switch (collision.gameObject.tag)
		{
		case "Floor":
			if (!isFirstEnter)
			{
				isFirstEnter = true;
				mController.Recycle(gameObject, true);
				Facadex.Instance.SendNotification("GUESSRIDDLERECYCLE", collision.transform.gameObject);
			}
			break;
		case "Bottle":
			if (!isFirstEnter)
			{
				isFirstEnter = true;
				Debug.Log("Shoot On " + collision.gameObject.name);
				// The hit object is sent in the notification before the bullet returns to the
				// pool.
				Facadex.Instance.SendNotification("SHOOT_ON", collision.transform.gameObject);
				mController.Recycle(gameObject, true);
			}
			break;
		default:
			break;
		}
	}
}
