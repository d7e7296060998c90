/*
 * Places 36 child transforms named "0" to "35" on a circle of radius 0.5 in the local XZ plane and
 * turns each one to face this object's world position.
 */
using UnityEngine;

public class RingBoxCollider : MonoBehaviour
{
    private Transform[] boxCollider = new Transform[36];

    private float angle = 10;

    /// <summary>
    /// 用来存储当前box的名字
    /// </summary>
    private string name = string.Empty;

    /// <summary>
    /// 中心位置
    /// </summary>
    Vector3 mOriVec = new Vector3(0, 0, 0);

    // Use this for initialization
    void Start()
    {

        for (int i = 0; i < boxCollider.Length; i++)
        {
            name = i.ToString();
            boxCollider[i] = this.gameObject.transform.Find(name);
        }

        mOriVec = boxCollider[0].parent.position;


        SetBoxCollider();
    }
    private void SetBoxCollider()
    {
        for (int i = 0; i < boxCollider.Length; i++)
        {
            // The step is 10 degrees with the index offset by one. For example, i=0 sits at -10
            // degrees (x≈-0.087, z≈0.492) and i=1 at (0, 0, 0.5).
            boxCollider[i].localPosition =
                new Vector3(0.5f * Mathf.Sin((i - 1) * angle * Mathf.PI / 180),
                            0,
                            0.5f * Mathf.Cos((i - 1) * angle * Mathf.PI / 180));
            boxCollider[i].LookAt(mOriVec);
        }
    }
}
