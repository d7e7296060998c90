/*
 * When a bullet-tagged collider enters its trigger, the drum checks every collider within 10
 * units. It sends Bomb to objects tagged Battery and Hurt with 1000 to objects tagged Enemy. Bomb
 * plays an explosion effect and a sound through shared instances, then removes the drum.
 */
using UnityEngine;

public class OilDrum : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Bullet"))
        {
            Collider[] cols = Physics.OverlapSphere(transform.position, 10f);
            if (cols.Length > 0)
            {
                for (int i = 0; i < cols.Length; i++)
                {
                    if (cols[i].CompareTag("Battery"))
                    {
                        // DontRequireReceiver lets objects that have no matching method ignore the
                        // message.
                        cols[i].SendMessage("Bomb", SendMessageOptions.DontRequireReceiver);
                    }
                    else if (cols[i].CompareTag("Enemy"))
                    {
                        cols[i].SendMessage("Hurt", 1000, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
    public void Bomb()
    {
        FxAudioSystem.Instance.PlayBoomEffect("BBOOM", transform.position);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BOMBBOOM"));
        Destroy(gameObject);
    }
}
