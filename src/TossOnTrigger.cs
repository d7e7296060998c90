/*
 * Scores a ring landing on a toss target. The first collider tagged RingTossRing sends a RINGTOSS
 * notification with the grandparent's name, then the coroutine plays the success sound, blinks the
 * renderer twice and deactivates the parent. isFirstEnter blocks repeat scoring until SetIsFirst
 * clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TossOnTrigger : MonoBehaviour
{

    /// <summary>
    /// Set by the first ring hit; SetIsFirst must reset it before this target can score again.
    /// </summary>
    private bool isFirstEnter = false;
    
    private void OnTriggerEnter(Collider other)
    {
        switch (other.gameObject.tag)
        {
            case "RingTossRing":

                if (!isFirstEnter)
                {
                    // Set before the notification, so later trigger contacts from any ring are
                    // ignored.
                    isFirstEnter = true;
                    SetTossUnable(this.gameObject);
                    // Listeners receive the name of this object's grandparent as the notification
                    // body.
                    Facadex.Instance.SendNotification("RINGTOSS", this.gameObject.transform.parent.parent.name);

                }

                break;
        }
    }

    private void SetTossUnable(GameObject obj)
    {
        StartCoroutine(UnableToss(obj));
    }

    /// <summary>
    /// Waits 0.03s, plays RINGTOSS_OK, then runs two 0.1s blink cycles, so the parent disappears
    /// about 0.23s after the hit.
    /// </summary>
    private IEnumerator UnableToss(GameObject obj)
    {
        yield return new WaitForSeconds(0.03f);
        FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("RINGTOSS_OK"));

        if (this.gameObject.transform.parent.GetComponent<MeshRenderer>() != null)
        {
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(0.05f);
                this.gameObject.transform.parent.GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForSeconds(0.05f);
                this.gameObject.transform.parent.GetComponent<MeshRenderer>().enabled = true;
            }

        }
        else if (this.gameObject.transform.parent.transform.Find(this.gameObject.transform.parent.name).GetComponent<MeshRenderer>() != null)
        {
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(0.05f);
                this.gameObject.transform.parent.transform.Find(this.gameObject.transform.parent.name).GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForSeconds(0.05f);
                this.gameObject.transform.parent.transform.Find(this.gameObject.transform.parent.name).GetComponent<MeshRenderer>().enabled = true;
            }
        }
        // obj is this object, so the parent deactivated here is the one whose renderer was
        // blinked.
        obj.transform.parent.gameObject.SetActive(false);
    }

    public void SetIsFirst(bool isFirsr)
    {
        this.isFirstEnter = isFirsr;
    }
}
