/*
 * Moves the object's local position toward To at Speed units per second, and snaps it back to From
 * within 0.8 units, repeating endlessly.
 */
using UnityEngine;

public class YoyoMove : MonoBehaviour
{
    public Vector3 From;
    public Vector3 To;
    public float Speed;

    void Update()
    {
        if (Vector3.Distance(transform.localPosition,To)>0.8f)
        {
            Vector3 diff = (To - transform.localPosition).normalized;
            transform.localPosition += diff * Speed * Time.deltaTime;
        }
        else
        {
            transform.localPosition =From;
        }
    }
}
