/*
 * Marks a fruit or bomb object and feeds the shoot-mushroom proxy's score. When a collider tagged
 * "Bullet" enters its trigger, it adds Gain to NowScore, vibrates, plays a sound and effect, and
 * sends DESTROY_FRUIT with itself. Dropping below y -2.5 zeroes its rigidbody motion and sends the
 * same notification.
 */
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;

public class MushroomTrigger : MonoBehaviour {

    ShootMushroomProxy __shootMushProxy;

    private string fruitName;
    private int gain;

    public string FruitName {
        get {
            return fruitName;
        }

        set {
            fruitName = value;
        }
    }

    public int Gain {
        get {
            return gain;
        }

        set {
            gain = value;
        }
    }

    /// <summary>
    /// The proxy is looked up on the first enable only and reused on later enables.
    /// </summary>
    void OnEnable() {
        //拿到ShootMushroomProxy实例
        if (__shootMushProxy == null)
            __shootMushProxy = Facadex.Instance.RetrieveProxy("SHOOTMUSHROOM_PROXY") as ShootMushroomProxy;
    }


    private void FixedUpdate() {
        // The notification repeats on every physics step while the object stays below -2.5.
        if (transform.position.y < -2.5f) {
            gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            Facadex.Instance.SendNotification("DESTROY_FRUIT", this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other) {

        if (other.tag == "Bullet") {
            __shootMushProxy.NowScore += gain;
            FxAudioSystem.Instance.Vibrate();
            // Objects whose name contains "Bomb" get the bomb sound and skull effect, and all
            // others get the fruit sound and star effect.
            if (transform.name.Contains("Bomb")) {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("BOMBBOOM"));
                FxAudioSystem.Instance.PlayBoomEffect("PICKUPSKULL", transform.position);
            }
            else {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("FRUITBOOM"));
                FxAudioSystem.Instance.PlayBoomEffect("PICKUPSTAR", transform.position);
            }
            Facadex.Instance.SendNotification("DESTROY_FRUIT", this.gameObject);

        }
    }


}
