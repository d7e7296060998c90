/*
 * Lands the bird: the first collision with an object tagged JumpFloor or JumpCircle freezes its
 * Rigidbody, puts it to sleep and sends the BIRDFLOOR notification. A landing on a JumpCircle also
 * plays a sound.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class JumpBirdTrigger : MonoBehaviour
{
    /// <summary>
    /// 是否踩到地面
    /// </summary>
    bool isFloor = false;

    /// <summary>
    /// 碰撞检测跳转
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "JumpFloor":
                // isFloor latches after the first landing, so later contacts with either tag are
                // ignored until SetIsFloor(false) resets it.
                if (isFloor == false)
                {
                    isFloor = true;
                    // FreezeAll locks both position and rotation, so the bird stays where it
                    // landed.
                    base.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    base.gameObject.GetComponent<Rigidbody>().Sleep();
                    Facadex.Instance.SendNotification("BIRDFLOOR");
                }
                break;
            case "JumpCircle":
                if (isFloor == false)
                {
                    isFloor = true;
                    base.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    base.gameObject.GetComponent<Rigidbody>().Sleep();
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("JUMPBIRD_CIRCLE"));
                    // 直接调用方法
                    Facadex.Instance.SendNotification("BIRDFLOOR");
                }
                break;
        }
    }

    /// <summary>
    /// 设置踩到地面
    /// </summary>
    /// <param name="isFloorSet"></param>
    public void SetIsFloor(bool isFloorSet)
    {
        this.isFloor = isFloorSet;
    }
}
