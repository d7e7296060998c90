/*
 * On hitting an object tagged Floor or Wall, plays a hit effect at the first contact point facing
 * along its normal and sends DESTROY_BULLET with this bullet; any other collision is ignored.
 */
using PureMVC.Interfaces;
using UnityEngine;
// 手枪子弹
public class PistolBullet : Bullet 
{
    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];

        if (collision.transform.CompareTag("Floor"))
        {
            FxAudioSystem.Instance.PlayBoomEffect("BULLETHIT", contact.point, contact.normal);
            Facadex.Instance.SendNotification("DESTROY_BULLET", gameObject);
        }
        else if (collision.transform.CompareTag("Wall"))
        {
            FxAudioSystem.Instance.PlayBoomEffect("BULLETHIT", contact.point, contact.normal);
            Facadex.Instance.SendNotification("DESTROY_BULLET", gameObject);
        }
    }
}
