/*
 * Handles a nut bullet hitting a mole: on collision with a live object tagged Mole it stops the
 * bullet, cancels the bullet's timer and reschedules the mole's DESTROY_MOLE for shortly after. A
 * mole with IsBad set gets the incorrect-hit sound, its KO particle, a 0.8 s delay and a LOSETIME
 * tip; any other mole gets the MOLEHAPPY effect, the correct-hit sound, a 0.5 s delay and a BINGO
 * tip. Either way DESTROY_BULLET is sent with this bullet.
 */
using UnityEngine;
using DG.Tweening;

public class NutBulletTrigger : MonoBehaviour
{
    [HideInInspector]
    public float AttackValue;
    /// <summary>
    /// Timer id for this bullet, cancelled here when it hits a live mole.
    /// </summary>
    public int tickId;
    [HideInInspector]
    public bool onlyAttach = true;
    public int ballForce = 500;
    private void OnEnable()
    {
        // Reset on every enable, so a re-enabled bullet starts with it true again.
        onlyAttach = true;
    }

    private void OnCollisionEnter(Collision collider)
    {
        // Only the Mole tag is handled; such objects must carry a MoleController or the lookups
        // below throw.
        switch (collider.gameObject.tag)
        {
            case "Mole":
                // A hit on a mole whose isAlive is false does nothing here.
                if (collider.gameObject.GetComponent<MoleController>().isAlive)
                {
                    if (collider.gameObject.GetComponent<MoleController>().IsBad)
                    {
                       
                        FxAudioSystem.Instance.Vibrate();
                        // Cancels the bullet's timer, completes its tweens with DOKill(true),
                        // zeroes both velocities and puts the Rigidbody to sleep so it stops
                        // moving before DESTROY_BULLET.
                        Timer.Instance.CancelTimer(tickId);  
                        this.transform.DOKill(true);
                        this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                        this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;                 
                        this.gameObject.GetComponent<Rigidbody>().Sleep();
                        
                        Facadex.Instance.SendNotification("DESTROY_BULLET", this.gameObject);
                        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("INCORRECT_HIT"));
                        collider.gameObject.GetComponent<MoleController>().PlayParticle(true);

                        // The mole's lifetime timer is cancelled and the new 0.8 s timer is stored
                        // back in TimerTickID, so a later Death cancels the new one.
                        var tickId01 = collider.gameObject.GetComponent<MoleController>().TimerTickID;
                        Timer.Instance.CancelTimer(tickId01);
                        // A trigger collider produces no collision callbacks, so later bullets
                        // pass through this mole instead of hitting it again.
                        collider.transform.GetComponent<Collider>().isTrigger = true;
                        collider.gameObject.GetComponent<MoleController>().TimerTickID = Timer.Instance.AddScaleTimer(0, 1, 0.8f, (int id) =>
                        {
                        Facadex.Instance.SendNotification("DESTROY_MOLE", collider.gameObject);
                        }).Tid;
                        Facadex.Instance.SendNotification("SHOWTIPS", MoleAttackTips.LOSETIME);
                       
                    }
                    else
                    {
                        FxAudioSystem.Instance.Vibrate();
                        Timer.Instance.CancelTimer(tickId);
                        this.transform.DOKill(true);
                        this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                        this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                        this.gameObject.GetComponent<Rigidbody>().Sleep();
                        // Same handling as above with a 0.5 s delay and no KO particle; here
                        // DESTROY_BULLET is sent after the effects rather than before them.
                        var tickId02 = collider.gameObject.GetComponent<MoleController>().TimerTickID;
                        Timer.Instance.CancelTimer(tickId02);
                        collider.transform.GetComponent<Collider>().isTrigger = true;

                        collider.gameObject.GetComponent<MoleController>().TimerTickID = Timer.Instance.AddScaleTimer(0, 1, 0.5f, (int id) =>
                        {
                            Facadex.Instance.SendNotification("DESTROY_MOLE", collider.gameObject);
                        }).Tid;

                        FxAudioSystem.Instance.PlayBoomEffect("MOLEHAPPY",collider.transform.position);
                        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("CORRECT_HIT"));
                        Facadex.Instance.SendNotification("DESTROY_BULLET", this.gameObject);
                        Facadex.Instance.SendNotification("SHOWTIPS", MoleAttackTips.BINGO);

                    }

                }
                break;
        } 
    }
}
