/*
 * Ends the level on the first Player entry into the exit trigger. isOpen and the disabled collider
 * ensure the sound and the VICTORY notification are sent once.
 */
using UnityEngine;

public class PB_DoorOut : MonoBehaviour
{
    //门是否已经打开
    [HideInInspector]
    public bool isOpen = false;

    //玩家触碰出口，通关
    private void OnTriggerEnter(Collider other)
    {
        if (!isOpen && other.CompareTag("Player"))
        {
            isOpen = true;
            GetComponent<Collider>().enabled = false;
            //播放门打开的声音
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_DOOROPEN"));
            //通关成功

            Facadex.Instance.SendNotification("SHOWTIPS", CommonTips.VICTORY);
        }
    }
}
