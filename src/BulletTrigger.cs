/*
 * Applies a bullet's first trigger contact according to the collider's tag: enemies and balloons
 * lose AttackValue from Hp, and flying saucers and live moles are reported for destruction. Each
 * counted hit vibrates, cancels the bullet's timer at tickId and pushes the bullet back to the
 * pool. Other tags are not hits. OnEnable re-arms the one-hit guard, so a pooled bullet counts a
 * hit again when it is reused.
 */
using UnityEngine;

public class BulletTrigger : MonoBehaviour
{
    [HideInInspector]
    public float AttackValue;
	public int tickId;
    [HideInInspector]
    public bool onlyAttach = true;
    public int ballForce = 800;
    private void OnEnable()
    {
        onlyAttach = true;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (!onlyAttach)
        {
            return;
        }

        // Only the first hit counts, so a bullet touching two colliders cannot hit twice.
        onlyAttach = false;
        switch (collider.tag)
        {
            case "Enemy":
                FxAudioSystem.Instance.Vibrate();
                EnemyController ec = collider.GetComponent<EnemyController>();
                // The HP fraction is sent before the subtraction on the next line, so it is
                // computed from the new value: with Hp 100, AttackValue 30 and maxHP 100 it sends
                // 0.7.
                Facadex.Instance.SendNotification("SHOWENEMYPLANE_HP", (ec.Hp- AttackValue) / ec.maxHP);
                collider.GetComponent<EnemyController>().Hp -= AttackValue;
                Timer.Instance.CancelTimer(tickId);
                ResourceManager.Instance.Push(gameObject);
                break;
            case "FlyingSaucer":
                FxAudioSystem.Instance.Vibrate();
                Timer.Instance.CancelTimer(tickId);
                ResourceManager.Instance.Push(gameObject);
                FxAudioSystem.Instance.PlayBoomEffect("FSBOMB", collider.gameObject.transform.position);
                Facadex.Instance.SendNotification("DESTROY_FLYINGSAUCER", collider.gameObject);
                break;
            case "Balloon":
                FxAudioSystem.Instance.Vibrate();
                BalloonController bc = collider.GetComponent<BalloonController>();
                bc.Hp -= AttackValue;
                Timer.Instance.CancelTimer(tickId);
                ResourceManager.Instance.Push(gameObject);
                break;
            case "Mole":
                print("hit the mole!!!!!!!!!!!!!");
                var mc = collider.GetComponent<MoleController>();
                // A mole that is not alive is not a hit, so the guard is re-armed for the next
                // target.
                if (mc.isAlive)
                {
                    FxAudioSystem.Instance.Vibrate();
                    Timer.Instance.CancelTimer(tickId);
                    Facadex.Instance.SendNotification("DESTROY_MOLE", collider.gameObject);
                    ResourceManager.Instance.Push(gameObject);
                }
                else
                {
                    onlyAttach = true;
                }
                break;
            default:
                // Any other tag is not a hit, so the guard is re-armed and the bullet is not
                // pooled.
                onlyAttach = true;
                break;
        }
    }
}
