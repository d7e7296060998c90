/*
 * On the first collision with a JumpBird-tagged object, sends GHOSTARROW with 1 and latches
 * isFloor; SetIsFloor(false) re-arms it for another hit.
 */
using UnityEngine;
using DG.Tweening;
using PureMVC.Interfaces;


public class MazeVictoryTrigger : MonoBehaviour
{
    private bool isFloor;

    void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "JumpBird":
                if (!isFloor)
                {
                    isFloor = true;

                    Debug.Log("胜利");

                    Facadex.Instance.SendNotification("GHOSTARROW", 1);
                }

                break;
        }
    }

    public void SetIsFloor(bool isFloorSet)
    {
        isFloor = isFloorSet;
    }
}
