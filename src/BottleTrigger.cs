/*
 * Put on a bottle, it reports the bottle's first landing on a BottleFloor-tagged collider by
 * sending BOTTLEFLOW with 1 and playing a fall sound, and isFloor keeps later floor hits from
 * reporting again. A bottle-to-bottle hit only plays a crash sound.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class BottleTrigger : MonoBehaviour
{

    bool isFloor;

    public int tickId = 2;

    void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "BottleFloor":
                if (!isFloor)
                {
                    isFloor = true;
                    Facadex.Instance.SendNotification("BOTTLEFLOW", 1);
                    FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_BOTTLEFALL"));
                }
                break;
            case "Bottle":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_BOTTLECRASH"));
                break;
        }
    }
}
