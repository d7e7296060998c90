/*
 * A pooled bullet goes back to BufferPoolContorller after life seconds or on its first hit with a
 * Floor or Bottle object; a Bottle hit also sends SHOOT_ON.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//记单词子弹类
public class RememberWordShootBullet : Bullet {
    //子弹的速度；
   private Vector3 velocity;
   //子弹存活时间
    public float life = 1.5f;

    private BufferPoolContorller mController;
    

    private bool isFirstEnter;
    private bool isFirstEnterFloor;

	void Start () {
       
    }

    public void SetShootBullet(BufferPoolContorller controller) {
        this.mController = controller;
        this.isFirstEnter = false;
        // Call this on each reuse: it sets the pool, clears the hit flag and restarts the life
        // timer.
        StartCoroutine(RecycleSelf());
    }

    IEnumerator RecycleSelf() {
        yield return new WaitForSeconds(life);
        mController.Recycle(this.gameObject,true) ;
    }

    public void OnCollisionEnter(Collision collision) {
        switch (collision.gameObject.tag) {
            case "Floor":
                if (!isFirstEnter) {
                    this.isFirstEnter = true;
                    mController.Recycle(this.gameObject, true);
                }
                break;
            case "Bottle":
                if (!isFirstEnter) {
                    this.isFirstEnter = true;
                    // The notification carries the parent of the struck object, not the object
                    // itself.
                    Facadex.Instance.SendNotification("SHOOT_ON",collision.transform.parent.gameObject);
                    mController.Recycle(this.gameObject, true);
                }
                break;
            
            default:

                break;
        }
    }
}
