/*
 * Gives a thrown basketball its impact sounds and a timed recycle. Entering a tagged collider
 * plays the matching clip fetched from FilesManager. OnFlay schedules a scaled Timer callback that
 * puts a ball whose Rigidbody is still awake to sleep and pushes it back to ResourceManager,
 * storing the timer's Tid in tickId.
 */
using UnityEngine;
public class BasketballTrigger : MonoBehaviour
{
    bool isTrue;
    public int tickId = 2;
    private void OnTriggerEnter(Collider collider)
    {
        //碰撞区的音效
        switch (collider.gameObject.tag)
        {
            // Colliders with any tag outside these four play no sound.
            case "BasketballFloor":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BASKETBALL_HITFLOOR"));
                break;
            case "BasketballFrame":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BASKETBALL_HITFRAME"));
                break;
            case "BasketballBoard":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BASKETBALL_HITBOARD"));
                break;
            case "BasketballNet":
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BASKETBALL_NET"));
                break;

        }
    }

    /// <summary>
    /// 篮球发出的时候如果碰撞失败也就是一直飞行到一定时间后进行回收
    /// </summary>
    public void OnFlay()
    {
        //定时指定时间回收
        base.gameObject.GetComponent<BasketballTrigger>().tickId = Timer.Instance.AddScaleTimer(0, 1, 3, (int id) =>
        {
            // isTrue is only set in OnDestroy, so a callback firing after this object is destroyed
            // does nothing.
            if (!isTrue)
            {
                if (!gameObject.activeSelf)
                {
                    return;
                }
                // An already sleeping body is left alone and is not pushed again.
                if (!gameObject.GetComponent<Rigidbody>().IsSleeping())
                {
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    ResourceManager.Instance.Push(gameObject);
                }
            }
        }).Tid;
    }

    private void OnDestroy()
    {
        isTrue = true;
    }
}
