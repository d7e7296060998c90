/*
 * When this object's trigger collider enters an object tagged RingTossToss, that object is
 * deactivated. A CROSSCIRCLE notification is then sent carrying the number parsed from the name of
 * its great-grandparent.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class JumpBirdCrossTrigger : MonoBehaviour
{
    /// <summary>
    /// 是否踩到地面
    /// </summary>
    bool isFloor = false;

    /// <summary>
    /// 碰撞检测跳转
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        switch (other.gameObject.tag)
        {
            case "RingTossToss":
                other.gameObject.SetActive(false);
                // int.Parse throws a FormatException if that ancestor's name is not an integer,
                // and by then the ring is already hidden.
                Facadex.Instance.SendNotification("CROSSCIRCLE", int.Parse(other.transform.parent.parent.parent.name));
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
