/*
 * Watches a standing target and announces its removal with DESTROY_ENEMY, either when it has
 * tipped over on its own or after FallTween has rotated it flat. Activate must run first, because
 * both paths stop the polling coroutine that Activate starts.
 */
using DG.Tweening;
using PureMVC.Interfaces;
using System.Collections;
using UnityEngine;

public class MarkController : MonoBehaviour
{
    #region 字段
    bool isFalled;
    Coroutine detect;
    Vector3 rotVec = new Vector3(90, 0, 0);
    #endregion

    #region 属性
    public bool IsFalled { get => isFalled; set => isFalled = value; }

    #endregion

    #region Tools

    public void Activate()
    {
        detect = StartCoroutine(mUpdate());
    }
    public void FallTween()
    {
        if (!IsFalled)
        {
            StopCoroutine(detect);
            // Flag is set at once, so further calls are ignored during the 0.5 s rotation. It is
            // cleared again when the rotation ends.
            transform.DORotate(rotVec, 0.5f, RotateMode.Fast).OnComplete(() => {
                IsFalled = false;
                Facadex.Instance.SendNotification("DESTROY_ENEMY", gameObject);
            });
            isFalled = true;
        }
    }

    #endregion

    #region Coroutine
    IEnumerator mUpdate()
    {
        while (true)
        {
            // A tilt counts as a fall when the up axis is more than 90° from world forward and
            // also points partly downward.
            float ang = Vector3.Angle(Vector3.forward, transform.up);
            float dot = Vector3.Dot(Vector3.down, transform.up);
            if (ang > 90 && dot > 0)
            {
                Stop();
            }
            yield return null;
        }
    }
    void Stop()
    {
        StopCoroutine(detect);
        Facadex.Instance.SendNotification("DESTROY_ENEMY", gameObject);
    }
    #endregion
}
