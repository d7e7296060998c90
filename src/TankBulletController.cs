/*
 * Handles a pooled bullet's hits. OnBullet has to be called each time the bullet is taken from the
 * pool: it sets the pool used for recycling and clears both hit flags. A "JumpBird" hit sends
 * "SHOOT_ON" with the object hit. A "Floor" or "Wall" hit sends "SHOOT_ON_FLOOR" with the bullet's
 * position. Each hit then recycles the bullet.
 */
using UnityEngine;

public class TankBulletController : MonoBehaviour
{
    private BufferPoolContorller mController;
    private bool isFirstEnter = false;
    /// <summary>
    /// Shared by Floor and Wall, so only the first of either is reported during one use.
    /// </summary>
    private bool isFirstEnterFloor = false;

    public void OnBullet(BufferPoolContorller controller)
    {
        mController = controller;
        isFirstEnter = false;
        isFirstEnterFloor = false;
    }
        
    void OnTriggerEnter (Collider other)
    {
        switch (other.gameObject.tag) {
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
                if (!isFirstEnterFloor) {
                    isFirstEnterFloor = true;
                    Facadex.Instance.SendNotification("SHOOT_ON_FLOOR", transform.position);
                    mController.Recycle(gameObject, true);
                }
                break;
        }
    }
}
