/*
 * Sends one GHOSTARROW notification with body 0 on the first collision with an object tagged
 * JumpBird. isFloor then stays true, so later collisions send nothing.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class ArrowsTrigger : MonoBehaviour {
    private bool isFloor = false;
    private Transform mPlayer;
    private float mDis;
    void OnCollisionEnter(Collision collision) {
        switch (collision.gameObject.tag) {
            case "JumpBird":
                if (!isFloor) {
                    isFloor = true;
                    Facadex.Instance.SendNotification("GHOSTARROW", 0);
                }
                break;
        }
    }
}
