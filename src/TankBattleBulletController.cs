/*
 * Pooled bullet: its first trigger contact with a bird, floor or wall sends a notification through
 * Facadex and returns it to the pool; OnBullet must run on each reuse to reset the one-shot flags.
 */
using UnityEngine;


public class TankBattleBulletController : MonoBehaviour {

	private BufferPoolContorller mController;

	private bool isFirstEnter;
	private bool isFirstEnterFloor;


	public TankBattleBulletController() {
	}


	public void OnBullet(BufferPoolContorller controller) {
		mController = controller;
		isFirstEnter = false;
		isFirstEnterFloor = false;
	}
		
	void OnTriggerEnter(Collider other) {
		switch(other.gameObject.tag) {
		case "JumpBird":
			if (!isFirstEnter) {
				isFirstEnter = true;
				Facadex.Instance.SendNotification ("SHOOT_ON", other.gameObject);
				mController.Recycle (gameObject, true);
			}
			break;
		case "Floor":
			if (!isFirstEnterFloor) {
				isFirstEnterFloor = true;
				Facadex.Instance.SendNotification ("SHOOT_ON_FLOOR", transform.position);
				mController.Recycle (gameObject, true);
			}
			break;
		case "Wall":
			// Walls reuse the floor flag and message, so floor and wall contacts report only once
			// between them.
			if (!isFirstEnterFloor) {
				isFirstEnterFloor = true;
				Facadex.Instance.SendNotification ("SHOOT_ON_FLOOR", transform.position);
				mController.Recycle (gameObject, true);
			}
			break;
		}
	}

}
