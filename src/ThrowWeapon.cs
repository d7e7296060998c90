/*
 * Moving sends the object along a stepped arc: each frame adds a fixed forward step plus a drop
 * that grows with the frame count, turns the object to face its motion, and stops when the path
 * length reaches maxLength.
 */
using UnityEngine;
using System.Collections;

public class ThrowWeapon : MonoBehaviour {

    private const float length = 0.2f;

    private bool moving = false;
    [Range(0, 1)]
    public float gravity = 0.13f;
    public float maxLength = 50f;

    public virtual void Shoot()
    {

    }
    IEnumerator Moving()
    {
        // Moving overwrites any inspector values with these.
        gravity = 0.02f;    //weak gravity
        maxLength = 20f;    //max Length
        Vector3 pos = transform.position;
        Vector3 f = transform.rotation * Vector3.forward * length;

        Vector3 newPos = pos;
        Vector3 lastPos = newPos;

        float dis = 0;
        int i = 0;
        while (dis < maxLength)
        {
            i++;
            // With gravity 0.02, frame i drops by i × 0.002.
            newPos = lastPos + f + Vector3.up * i * -gravity * 0.1f;
            dis += Vector3.Distance(lastPos, newPos);
            transform.position = newPos;

            transform.forward = (newPos - lastPos).normalized;
            lastPos = newPos;
            yield return null;
        }

        moving = false;
    }

}
