/*
 * Drives a weapon's Animation component using clip names that can be set in the editor. Awake
 * starts the idle clip and sets the wrap mode to play once. Each action method rewinds its clip,
 * sets its speed and plays it from the start.
 */
using UnityEngine;

public class WeaponAnimation : MonoBehaviour {
  
    public string Idle = "Idle";
    public string  Reload = "Reload";
    public string Shoot = "Fire";
    public string TakeIn = "TakeIn";
    public string TakeOut = "TakeOut";

    public float FireAnimationSpeed = 1.0f;
    public float TakeInOutSpeed =1.0f;

    string PlayThis;
    FpsController motor;
    GameObject player;

    void Awake() {
        GetComponent<Animation>().Play(Idle);
        GetComponent<Animation>().wrapMode = WrapMode.Once;
    }

    void Fire() {
        GetComponent<Animation>().Rewind(Shoot);
        GetComponent<Animation>()[Shoot].speed = FireAnimationSpeed;
        GetComponent<Animation>().Play(Shoot);
    }

    void Reloading(float reloadTime) {
        // Stopping the clip first restarts a reload that is already playing.
        GetComponent<Animation>().Stop(Reload);
        // The speed is the clip length divided by the requested time, so a 2-second clip with a
        // reloadTime of 1 plays at speed 2 and ends after one second.
        GetComponent<Animation>()[Reload].speed = GetComponent<Animation>()[Reload].clip.length / reloadTime;
        GetComponent<Animation>().Rewind(Reload);
        GetComponent<Animation>().Play(Reload);
    }

    void takeIn() {
        GetComponent<Animation>().Rewind(TakeIn);
        GetComponent<Animation>()[TakeIn].speed = TakeInOutSpeed;
        GetComponent<Animation>()[TakeIn].time = 0;

        GetComponent<Animation>().Play(TakeIn);
    }

    void takeOut() {
        GetComponent<Animation>().Rewind(TakeOut);
        GetComponent<Animation>()[TakeOut].speed = TakeInOutSpeed;
        GetComponent<Animation>()[TakeOut].time = 0;
        GetComponent<Animation>().Play(TakeOut);
    }

}
