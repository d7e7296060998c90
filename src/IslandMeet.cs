/*
 * Controls an object that pops upward when shown and is collected when the player comes near.
 * FirstMeet gives it an upward velocity and blocks pickup for half a second. After that, Update
 * checks the player distance every frame. Within one unit it sends MEET_ON and returns itself to
 * the pool taken from GameMgr in Start.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 相遇点
/// </summary>
public class IslandMeet : MonoBehaviour {

	private PoolContorller mController;

	/// <summary>
	/// Blocks the pickup check in Update. It is true for 0.5 s after FirstMeet and again once the
	/// object is collected, so MEET_ON is sent once per appearance.
	/// </summary>
	private bool isFirstEnter;
    private bool isFirstEnterFloor;
    public Transform player;

    // Use this for initialization
    void Start () {
        mController = GameMgr.Instance.GetPoolController();
	}

    /// <summary>
    /// 相遇物体出现动画
    /// </summary>
    public void FirstMeet()
    {
        this.gameObject.GetComponent<Rigidbody>().velocity = this.transform.up * 2f;
        isFirstEnter = true;
        isFirstEnterFloor = true;
        StartCoroutine(ShowMeet());
    }

    IEnumerator ShowMeet()
    {
        yield return new WaitForSeconds(0.5f);
        isFirstEnter = false;
        isFirstEnterFloor = false;
    }

    /// <summary>
    /// 接受碰撞事件
    /// </summary>
    /// <param name="collision"></param>
    public void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "Floor":
                if (!isFirstEnterFloor)
                {
                    isFirstEnterFloor = true;
                }
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (player != null && gameObject.activeSelf)
        {
            float dis = Vector3.Distance(player.position, this.transform.position);
            // The distance is measured between root positions, so a player at 0.9 units triggers
            // pickup and one at 1.0 does not.
            if (dis < 1f && !isFirstEnter)
            {
                isFirstEnter = true;
                Facadex.Instance.SendNotification("MEET_ON");
                mController.Recycle(gameObject,true);
            }
        }
    }
}
