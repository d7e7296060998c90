/*
 * On the first collision with a JumpFloor-tagged object, freezes and sleeps this object's
 * Rigidbody and sends BIRDFLOOR. Because isFloor is never cleared, later hits do nothing.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class BearRayTrigger: MonoBehaviour
{
    private bool isFloor;

    void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "JumpFloor":
                if (!isFloor)
                {
                    isFloor = true;
                    //小熊不再进行碰撞检测
                    this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    //設定為睡眠
                    this.gameObject.GetComponent<Rigidbody>().Sleep();
                    Facadex.Instance.SendNotification("BIRDFLOOR");
                }

                break;
        }
    }
}
