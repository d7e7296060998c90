/*
 * Makes a ring vanish after a delay: OnRingUnAble starts RingHide, which waits, blinks the
 * MeshRenderer four times, returns the object to the pool and then broadcasts RINGDISAPPEAR.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class RingController : MonoBehaviour
{
    public void OnRingUnAble(float time, BufferPoolContorller controller)
    {
        if (controller != null)
        {
            StartCoroutine(RingHide(time, controller));
        }
    }
    /// <summary>
    /// 溶解
    /// </summary>
    private IEnumerator RingHide(float time, BufferPoolContorller controller)
    {
        //等待液体运动一定时间
        yield return new WaitForSeconds(time);
        if (controller != null)
        {
            // Each blink is a 0.04s wait, hide, 0.03s wait, show, so four blinks take 0.28s after
            // the delay and the renderer is enabled again before recycling.
            for (int i = 0; i < 4; i++)
            {
                yield return new WaitForSeconds(0.04f);
                this.gameObject.GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForSeconds(0.03f);
                this.gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
          
            controller.Recycle(this.gameObject, true);
            Facadex.Instance.SendNotification("RINGDISAPPEAR");
        }
    }
}
