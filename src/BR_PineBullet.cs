/*
 * Reacts only to a bullet's first collision. An Enemy hit, or a hit on a Word object two levels
 * below one, plays a sound and sends DESTROY_ENEMY with the object to remove.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 松针子弹碰撞逻辑
/// </summary>
public class BR_PineBullet : Bullet
{
    [HideInInspector]
    public bool colliderEnable = true;

    private void OnCollisionEnter(Collision collision)
    {
        if (colliderEnable)
        {
            if (collision.transform.CompareTag("Enemy"))
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SKIING_SHOOTSNOWMAN"));
                Facadex.Instance.SendNotification("DESTROY_ENEMY", collision.gameObject);
            }
            else if (collision.transform.CompareTag("Word"))
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SKIING_SHOOTTREE"));
                Facadex.Instance.SendNotification("DESTROY_ENEMY", collision.transform.parent.parent.gameObject);
            }
            // Cleared after any first collision, even an untagged one, so each bullet reports at
            // most one hit.
            colliderEnable = false;
        }
    }
}
