/*
 * Fires pooled pine bullets from a slingshot with a cooldown. Start builds the pool from the
 * scene's PineBullet object. Shot launches a bullet, schedules its recycling and swaps the
 * slingshot models, and the PopBullet coroutine swaps them back and reopens firing after ColdTime.
 * isPop is the gate that Shot and PopBullet share.
 */
using UnityEngine;
using System.Collections;

public class SlingShotController : MonoBehaviour
{
    private BufferPool bufferPool;
    private Transform slingShot02;
    private Transform slingShot01;
    private Transform shotPoint;

    //发射冷却时间
    private float _coldTime = 0.8f;
    private bool isPop = true;

    //发射冷却时间的读写方法
    public float ColdTime
    {
        get { return _coldTime; }
        set { _coldTime = value; }
    }

    // Use this for initialization
	void Start ()
	{
	    GameObject model = GameObject.Find("PineBullet");
	    // The scene object named PineBullet serves as the pool template and its parent as the
	    // pool's parent. If no such object exists, model is null and this line throws.
	    bufferPool = new BufferPool(model, model.transform.parent, 1);
	    slingShot01 = transform.Find("SlingShot01");
	    slingShot02 = transform.Find("SlingShot02");
	    slingShot01.gameObject.SetActive(false);

	    shotPoint = slingShot02.Find("Group021/PinePot");
	}

    public void Shot()
    {
        if (isPop)
        {
            //创建子弹
            GameObject bullet = bufferPool.GetObject();
            bullet.transform.position = shotPoint.position; ;
            Rigidbody rig = bullet.GetComponent<Rigidbody>();
            //初始化速度
            rig.WakeUp();

            // Launches the bullet backwards along this object's forward axis at 20 units per
            // second.
            rig.velocity = -transform.forward * 20f;
            bullet.GetComponent<BR_PineBullet>().colliderEnable = true;
            // Schedules a timer whose callback stops the bullet and recycles it; the timer's id is
            // kept on the Bullet component.
            bullet.GetComponent<Bullet>().tickId = Timer.Instance.AddScaleTimer(0f, 1, 3f, (int id) => {
                rig.velocity = Vector3.zero;
                rig.angularVelocity = Vector3.zero;
                RecycleBullet(bullet);
            }).Tid;
            // Subscribed on each shot and removed again in RecycleBullet, so a reused pooled
            // bullet holds one handler at a time.
            bullet.GetComponent<Bullet>().RecycleEvent += RecycleBullet;
            FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("SLINGSHOT"));
            //等待冷却时间后重置
            isPop = false;
            slingShot02.gameObject.SetActive(false);
            slingShot01.gameObject.SetActive(true);
            // During the cooldown, model 01 replaces 02. PopBullet waits ColdTime (0.8 s by
            // default, in scaled time), then restores 02 and sets isPop.
            StartCoroutine(PopBullet());
        }
    }

    //回收子弹
    public void RecycleBullet(GameObject bullet)
    {
        bullet.GetComponent<Bullet>().RecycleEvent -= RecycleBullet;
        bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bullet.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        bullet.transform.rotation = Quaternion.identity;
        bufferPool.Recycle(bullet);
    }

    IEnumerator PopBullet()
    {
        yield return new WaitForSeconds(_coldTime);
        slingShot02.gameObject.SetActive(true);
        slingShot01.gameObject.SetActive(false);
        isPop = true;
    }

    void OnDestroy()
    {
        StopCoroutine(PopBullet());
    }


}
