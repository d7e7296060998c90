/*
 * A pickup that, when a Player-tagged collider touches it, adds Accelerate to that object's
 * CK_PlayerController AccelerateRatio, hides itself and plays a pickup sound and effect. Exit
 * later subtracts the same amount, and Alive makes the pickup collectable again.
 */
using UnityEngine;

public class AccelerateBuff : BaseBuff {
    private float accelerate = 0.5f;
    public float Accelerate {
        get {
            return accelerate;
        }

        set {
            accelerate = value;
        }
    }

    /// <summary>
    /// Turns back on the trigger and the child effect that OnTriggerEnter switched off, so the
    /// pickup can be taken again.
    /// </summary>
    public override void Alive() {
        base.Alive();
        GetComponent<Collider>().enabled = true;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    public override void Begin(GameObject target) {
        base.Begin(target);
        target.GetComponent<CK_PlayerController>().AccelerateRatio += accelerate;
        Facadex.Instance.SendNotification("SHOW_BUFF", BUFFType.Accelerate);
    }

    public override void Exit() {
        base.Exit();
        // Takes back what Begin added. For example, 1.0 + 0.5 = 1.5 returns to 1.0, as long as
        // Accelerate kept its value in between.
        m_Target.GetComponent<CK_PlayerController>().AccelerateRatio -= accelerate;
        Facadex.Instance.SendNotification("SHOW_BUFF", BUFFType.Recover);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            Begin(other.gameObject);
            GetComponent<Collider>().enabled = false;
            transform.GetChild(0).gameObject.SetActive(false);
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CK_GETBUFF"));
            FxAudioSystem.Instance.PlayEffect("GETBUFF", transform.position, Quaternion.identity, 1f, 1f);
        }
    }
}
