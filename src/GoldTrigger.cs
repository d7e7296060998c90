/*
 * Controls a falling gold piece. Each bullet hit, up to hitLimit (3), doubles Value, launches the
 * piece upward at 3.5, grows it by 10% and starts FallHeight. FallHeight lowers the vertical speed
 * by 0.08 per frame until it is back at fallSpeed. Touching "BasketballFloor" stops the piece and
 * sends DESTROY_GOLD, and Reset prepares it to fall again.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class GoldTrigger : MonoBehaviour
{
    private float fallSpeed;
    public float FallSpeed { get { return fallSpeed; } set { fallSpeed = value; } }
    private int iValue;
    public int Value { get { return iValue; } set { iValue = value; } }
    private int index;
    public int Index { get { return index; } set { index = value; } }
    private int typeIndex;
    public int TypeIndex { get { return typeIndex; } set { typeIndex = value; } }
    private float fallHeight = 3f;
    private int hitNum = 0;
    public int HitNum { get { return hitNum; } set { hitNum = value; } }
    private int hitLimit = 3;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Bullet")
        {
            // Once hitNum reaches 3, further bullets are ignored: no sound, no score notification
            // and no DESTROY_BULLET. For example, a Value of 10 becomes 20, 40 and then 80, and
            // the scale grows 1.1³ ≈ 1.33 times.
            if (hitNum < hitLimit)
            {
                FxAudioSystem.Instance.PlayAudio(FilesManager.Instance.GetFile<AudioClip>("DBGOLDHIT"));
                hitNum += 1;
                if (hitNum <= hitLimit)
                {
                    iValue = iValue * 2;
                    transform.GetComponent<Rigidbody>().velocity = new Vector3(0, 3.5f, 0);
                    StartCoroutine(FallHeight());
                    float scale = 1.1f;
                    transform.localScale = transform.localScale * scale;
                }
                Facadex.Instance.SendNotification("SHOW_SCORE", gameObject);
                Facadex.Instance.SendNotification("DESTROY_BULLET", other.gameObject);
            }
        }
        else if (other.transform.tag == "BasketballFloor")
        {
            Death();
            Facadex.Instance.SendNotification("DESTROY_GOLD", gameObject);
        }
    }

    /// <summary>
    /// Clears hitNum and Index and restores the scale changed by hits. Value and TypeIndex are not
    /// changed here. The piece spins at 10 rad/s about y and falls at fallSpeed. LookAt turns it to
    /// face the world's vertical axis at its own height.
    /// </summary>
    public void Reset()
    {
        hitNum = 0;
        index = 0;
        this.transform.localScale = Vector3.one;
        this.transform.rotation = Quaternion.identity;
        transform.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 10, 0);
        transform.GetComponent<Rigidbody>().velocity = new Vector3(0, fallSpeed, 0);
        this.transform.LookAt(new Vector3(0, this.transform.position.y, 0));
    }

    public void Death()
    {
        transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        StopCoroutine(FallHeight());
    }

    /// <summary>
    /// Each frame the vertical velocity drops by 0.08 until it is no longer above fallSpeed. With a
    /// fallSpeed of -2, the drop from 3.5 takes about (3.5 + 2) / 0.08 ≈ 69 frames.
    /// </summary>
    IEnumerator FallHeight()
    {
        Rigidbody rig = transform.GetComponent<Rigidbody>();
        while (rig.velocity.y > fallSpeed)
        {
            float velocity = rig.velocity.y - 0.08f;
            rig.velocity = new Vector3(0, velocity, 0);
            yield return null;
        }
    }

}
