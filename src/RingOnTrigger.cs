/*
 * Trigger script on a ring part that reacts to colliders tagged RingTossToss. It also has a
 * coroutine that blinks a MeshRenderer five times and then deactivates the given object's parent.
 * The renderer is taken from this object's parent or, if the parent has none, from the parent's
 * child of the same name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RingOnTrigger : MonoBehaviour
{
    /// <summary>
    /// 检测是否是第一次进入触发器
    /// </summary>
    private bool isFirstEnter = false;

    private void OnTriggerEnter(Collider other)
    {
        switch (other.gameObject.tag)
        {
            case "RingTossToss":
                if (!isFirstEnter)
                {
                }
                break;
        }
    }

    private void SetTossUnable(GameObject obj)
    {
        StartCoroutine(UnableToss(obj));
    }

    /// <summary>
    /// Each cycle waits 0.05s, hides, waits 0.08s and shows, so five cycles take 0.65s before the
    /// parent is deactivated.
    /// </summary>
    private IEnumerator UnableToss(GameObject obj)
    {
        if (this.gameObject.transform.parent.GetComponent<MeshRenderer>() != null)
        {
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForSeconds(0.05f);
                this.gameObject.transform.parent.GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForSeconds(0.08f);
                this.gameObject.transform.parent.GetComponent<MeshRenderer>().enabled = true;
            }

        }
        else if (this.gameObject.transform.parent.transform.Find(this.gameObject.transform.parent.name).GetComponent<MeshRenderer>() != null)
        {
            for (int i = 0; i < 5; i++)
            {
                yield return new WaitForSeconds(0.05f);
                this.gameObject.transform.parent.transform.Find(this.gameObject.transform.parent.name).GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForSeconds(0.08f);
                this.gameObject.transform.parent.transform.Find(this.gameObject.transform.parent.name).GetComponent<MeshRenderer>().enabled = true;
            }
        }
        obj.transform.parent.gameObject.SetActive(false);
    }
    public void SetIsFirst(bool isFirsr)
    {
        this.isFirstEnter = isFirsr;
    }
}
