/*
 * Controls a pooled bullet that goes back to its BufferPoolContorller after life seconds or on its
 * first Floor or Word contact. A Word contact also sends SHOOT_ON with the hit object.
 * SetShootBullet must be called on each spawn to reset the state and start the timer.
 */
using System.Collections;
using UnityEngine;

public class IdiomEliminateShootBullet : Bullet
{
    Vector3 velocity;
    BufferPoolContorller mController;
    public float life = 1.5f;
    bool isFirstEnter;
    bool isFirstEnterFloor;


    void Start()
    {
    }

    /// <summary>
    /// Clearing isFirstEnter lets a reused bullet react to collisions again.
    /// </summary>
    public void SetShootBullet(BufferPoolContorller controller)
    {
        mController = controller;
        isFirstEnter = false;
        StartCoroutine(RecycleSelf());
    }
    IEnumerator RecycleSelf()
    {
        yield return new WaitForSeconds(life);
        mController.Recycle(gameObject, true);
    }

    //碰撞到墙或其他物体时候
    public void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "Floor":
                // The guard ensures that several contacts in one flight recycle the bullet only
                // once.
                if (!isFirstEnter)
                {
                    isFirstEnter = true;
                    mController.Recycle(gameObject, true);
                }
                break;
            case "Word":
                if (!isFirstEnter)
                {
                    isFirstEnter = true;
                    Facadex.Instance.SendNotification("SHOOT_ON", collision.transform.gameObject);
                    mController.Recycle(gameObject, true);
                }
                break;
            default:
                break;
        }
    }
    
}
