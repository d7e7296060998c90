/*
 * Opens a door when a Player-tagged object enters its trigger while hasKey is true. It plays the
 * animation and sound and disables the collider so the door opens only once; without the key, each
 * entry shows a 1.5 s message.
 */
using UnityEngine;

public class PB_Door : MonoBehaviour
{
    //门是否已经打开
    public bool isOpen = false;
    //是否有权限打开门
    public bool hasKey = false;

    private void OnTriggerEnter(Collider other)
    {
        if (!isOpen && other.CompareTag("Player"))
        {
            if (hasKey)
            {
                GetComponent<Animation>().Play("doorAnim");
                isOpen = true;
                GetComponent<Collider>().enabled = false;
                //播放门打开的声音
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("PB_DOOROPEN"));
            }
            else
            {
                // 没有钥匙 提示玩家
                UIManager.Instance.AddFlyMsg(GameMgr.Instance.GetLanguage("youNeedGetKey"), 1.5f);
            }
        }
    }
}
