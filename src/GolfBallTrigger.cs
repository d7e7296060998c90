/*
 * Times a spawned golf ball's life, then freezes it and reports whether it ended on the floor.
 * OnCreateBall starts the countdown with the lifetime. isOnplay latches on the first hit with a
 * GolfBar-tagged object and is cleared when the countdown ends, and isOnFloor records contact with
 * a GolfFloor-tagged object in the final timeFloor window. The result is sent as the
 * GOLFBALLDISAPPEAR notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GolfBallTrigger : MonoBehaviour {

    private float mBallUnableTime;
    private bool isOnplay = false;
    private bool isOnFloor = false;
    /// <summary>
    /// The length of the final window in seconds in which floor contact counts.
    /// </summary>
    float timeFloor = 0.5f;

    private void OnCollisionEnter(Collision collision)
    {
        if (!isOnplay)
        {
            switch (collision.gameObject.tag)
            {
                case "GolfBar":
                    isOnplay = true;
                    break;
                default:
                    break;
            }
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "GolfFloor":
                isOnFloor = true;
                break;
            default:
                break;
        }
    }

    //生成时执行
    public void OnCreateBall(float time)
    {
        mBallUnableTime = time;
        OnRingUnAble();
    }

    //倒计时隐藏
    public void OnRingUnAble()
    {
        StartCoroutine(RingHide());
    }

    IEnumerator RingHide()
    {
        // isOnFloor is cleared timeFloor before the end, so only contact in the last window
        // counts. For example, a time of 3 waits 2.5 s, clears the flag and then waits 0.5 s.
        yield return new WaitForSeconds(mBallUnableTime - timeFloor);
        isOnFloor = false;
        yield return new WaitForSeconds(timeFloor);
        //开始闪烁
        for (int i = 0; i < 2;i++)
        {
            yield return new WaitForSeconds(0.04f);
            this.gameObject.GetComponent<MeshRenderer>().enabled = false;
            yield return new WaitForSeconds(0.03f);
            this.gameObject.GetComponent<MeshRenderer>().enabled = true;
        }
        if(isOnFloor)
        {
            // The ball is frozen only if it is still awake, and both branches differ only in the
            // notification payload.
            if (!this.gameObject.GetComponent<Rigidbody>().IsSleeping())
            {
                this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                this.gameObject.GetComponent<Rigidbody>().Sleep();
            }

            Facadex.Instance.SendNotification("GOLFBALLDISAPPEAR", true);
        }
        else
        {
            if (!this.gameObject.GetComponent<Rigidbody>().IsSleeping())
            {
                this.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                this.gameObject.GetComponent<Rigidbody>().Sleep();
            }

            Facadex.Instance.SendNotification("GOLFBALLDISAPPEAR", false);
        }
        isOnplay = false;
    }
}
