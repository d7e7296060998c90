/*
 * Tracks one mole on the board: Alive starts a timer lasting the level's moleExistTime that sends
 * DESTROY_MOLE with this GameObject, and Death cancels it and stops running coroutines and tweens.
 * PlayParticle shows or resets the KO effect and the TimeMinus child. NutBulletTrigger reads IsBad
 * and isAlive on a hit and replaces TimerTickID with a shorter timer.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MoleController : MonoBehaviour
{
    private MoleAttackProxy _moleAttackProxy;
    /// <summary>
    /// Tid of the timer that will send DESTROY_MOLE; Death treats 0 as no timer.
    /// </summary>
    private int timerTickID;
    public int TimerTickID
    {
        get { return timerTickID; }
        set { timerTickID = value; }
    }

    private int tickId01;

    //特效消失时间
    private float existTime;
    public float ExistTime
    {
        get { return existTime; }
        set { existTime = value; }
    }

    //怪物的下标，在地板上的下标
    private int moleIndex;
    public int MoleIndex
    {
        get { return moleIndex; }
        set { moleIndex = value; }
    }
    //好坏
    private bool isBad;
    public bool IsBad
    {
        get { return isBad; }
        set { isBad = value; }
    }
    //是否存活
    [HideInInspector]
    public bool isAlive;

    public string moleID;

    /// <summary>
    /// Does nothing when there is no KOParticle child; when there is one, a TimeMinus child must
    /// also exist.
    /// </summary>
    public void PlayParticle(bool isPlay)
    {
        if (transform.Find("KOParticle"))
        {
            if (isPlay)
            {
                Transform timeMinus = transform.Find("TimeMinus");
                transform.Find("KOParticle").gameObject.SetActive(true);
                timeMinus.gameObject.SetActive(true);
                // TimeMinus is hidden after 0.57 s, while its scale and rise tweens take 0.26 s.
                StartCoroutine(HideParticle(timeMinus));

                timeMinus.DOScale(new Vector3(0.15f, 1f, 0.09f), 0.26f);
                timeMinus.DOLocalMove(new Vector3(timeMinus.localPosition.x, 2.35f, timeMinus.localPosition.z), 0.26f).OnComplete(() => {
                   
                });
            }
            else
            {
                // Resets TimeMinus to scale zero at local (0, 0, 1.95), the start point for the
                // next hit's tweens, after killing any tween in flight.
                transform.Find("KOParticle").gameObject.SetActive(false);
                Transform timeMinus = transform.Find("TimeMinus");
                Timer.Instance.CancelTimer(tickId01);
                timeMinus.gameObject.SetActive(false);
                timeMinus.DOKill();
                timeMinus.localScale = new Vector3(0, 0, 0);
                timeMinus.localPosition = new Vector3(0, 0, 1.95f);
            }
        }
    }

    IEnumerator HideParticle(Transform plane)
    {
        yield return new WaitForSeconds(0.57f);
        plane.gameObject.SetActive(false);
    }
    public void Alive()
    {
        isAlive = true;
        // The proxy must already be registered under "MOLEATTACK_PROXY" before Alive is called.
        _moleAttackProxy = Facadex.Instance.RetrieveProxy("MOLEATTACK_PROXY") as MoleAttackProxy;
        var moleExitTime = _moleAttackProxy.LevelBoard.moleExistTime;
        timerTickID = Timer.Instance.AddScaleTimer(0, 1, moleExitTime, (int id) =>
        {
            Facadex.Instance.SendNotification("DESTROY_MOLE", gameObject);
        }).Tid;

    }

    public void Death()
    {
        isAlive = false;
        // Zero is skipped; timerTickID itself is not cleared here.
        if (timerTickID != 0)
        {
            Timer.Instance.CancelTimer(timerTickID);
        }
        // Also stops a pending HideParticle and kills this transform's tweens.
        StopAllCoroutines();
        transform.DOKill();
    }


}
