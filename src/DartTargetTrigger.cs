/*
 * Reacts to collisions on this object by the other object's tag. A DartOut hit and a StickPinPin
 * hit each freeze this rigidbody in place, send a notification with value 1 and play a sound, at
 * most once per tag for each instance.
 */
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Interfaces;

/// <summary>
/// 1.针对飞镖打到瓶子底端触发瓶子掉落
/// 2.针对飞镖扎落，瓶子掉落，拉开与扎落的所有物件
/// </summary>
public class DartTargetTrigger : MonoBehaviour
{
    private bool isHousing;
    private bool isPin;

    #region [击中类型触发]
    void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            //飞镖出击
            case "DartOut":
                if (!isHousing)
                {
                    isHousing = true;
                    // Freezing all constraints and putting the body to sleep keeps the object
                    // where it was struck. The flag, which is never cleared in this class, blocks
                    // any repeat.
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    Facadex.Instance.SendNotification("PIN_STICK",1);
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("STIC_FIRE"));
                }
                break;
            //杯子落下
            case "StickPinPin":
                if (!isPin)
                {
                    isPin = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    Facadex.Instance.SendNotification("PIN_PIN",1);
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_BOTTLEFALL"));
                }
                break;
            default:
                break;
        }
    } 
    #endregion
}
