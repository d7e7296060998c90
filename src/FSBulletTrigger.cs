/*
 * When a bullet enters a collider tagged FlyingSaucer, it scores one kill, vibrates, cancels its
 * timer, returns itself to the pool, plays an explosion and sends DESTROY_FLYINGSAUCER.
 */
using UnityEngine;

/// <summary>
/// 检测射击子弹是否撞击到飞碟
/// </summary>
public class FSBulletTrigger : BulletTrigger
{
    private readonly FSProxy _fsProxy = Facadex.Instance.RetrieveProxy("FS_PROXY") as FSProxy;

    private void OnTriggerEnter(Collider collider)
    {
        Debug.Log(collider.name + "打中了");
        if (!onlyAttach) return;
        if (collider.tag.Equals("FlyingSaucer"))
        {
            // Cleared before anything else, so a second overlap by the same bullet is ignored by
            // the early return.
            onlyAttach = false;

            FxAudioSystem.Instance.Vibrate();
            Timer.Instance.CancelTimer(tickId);
            ResourceManager.Instance.Push(gameObject);

            _fsProxy.NowKillNums++;


                FxAudioSystem.Instance.PlayBoomEffect("FSBOMB", transform.position);

            Facadex.Instance.SendNotification("DESTROY_FLYINGSAUCER", collider.gameObject);
        }
    }
}
