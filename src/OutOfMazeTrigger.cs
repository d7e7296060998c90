/*
 * Sends GHOSTARROW with 0 on the first collision with a JumpBird-tagged object, then ignores
 * further hits until SetIsFloor(false) re-arms it.
 */
using UnityEngine;
using DG.Tweening;
using PureMVC.Interfaces;
public class OutOfMazeTrigger : MonoBehaviour
{


    private Transform mPlayer;
    private float mDis;
    private bool isFloor;


    void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "JumpBird":
                if (!isFloor)
                {
                    isFloor = true;

                    // Passes 0, while MazeVictoryTrigger sends the same notification with 1.
                    Facadex.Instance.SendNotification("GHOSTARROW", 0);
                }

                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPlayer(Transform player, float dis)
    {
        mPlayer = player;
        mDis = dis;
    }

    public void SetIsFloor(bool isFloorSet)
    {
        isFloor = isFloorSet;
    }
}
