/*
 * Pickup: when an object tagged Player enters its trigger or collides with it, it sends
 * GET_EQUIPMENT carrying its own GameObject and plays the GETMEET_BG clip; the two handlers match,
 * so either collider setup works.
 */
using UnityEngine;

public class PB_Equipment : MonoBehaviour {
    public string EquipmentName;
    public int EquipmentNum;
    void OnTriggerEnter(Collider other) {
        if (other.transform.CompareTag("Player"))
        {
            Facadex.Instance.SendNotification("GET_EQUIPMENT",this.gameObject);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("GETMEET_BG"));
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player"))
        {
            Facadex.Instance.SendNotification("GET_EQUIPMENT",this.gameObject);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("GETMEET_BG"));
        }
    }
   
   
}
