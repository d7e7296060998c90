/*
 * Flies a projectile along a hand-stepped arc, one step per frame, and sends DESTROY_BULLET to the
 * facade when it hits the floor or an enemy. Shoot starts the Moving coroutine; the moving flag
 * blocks restarts and is cleared when flight ends. Hitting a Wall turns on Rigidbody gravity and
 * ends the scripted flight.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;

public class Radar : MonoBehaviour
{
    private const float length = 0.2f;
    public bool IsMoving
    {
        get { return moving; }
        set { moving = value; }
    }
    private bool moving = false;

    [Range(0.0f,1f)]
    public float gravity = 0.13f;
    public float maxLength = 50;
    [HideInInspector]
    public Transform LaunchTransfor;
    void OnCollisionEnter(Collision collision)
    {
      
        if (collision.gameObject.tag== "Floor")
        {
            StopCoroutine(Moving());
            moving = false;
            GetComponent<Rigidbody>().useGravity = false;
            Facadex.Instance.SendNotification("DESTROY_BULLET",this.gameObject);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if( other.tag == "Enemy" )
        {
            StopCoroutine( Moving() );
            moving = false;
            GetComponent<Rigidbody>().useGravity = false;
            Facadex.Instance.SendNotification( "DESTROY_BULLET", this.gameObject );
        }
    }
    public void Shoot()
    {
        if (!moving)
        {
            moving = true;

            StartCoroutine(Moving());
        }
    }

    IEnumerator Moving()
    {
        // With no launch point assigned, looks up ThrowPoint(Clone) in the scene; a Parabola
        // component there overrides gravity and maxLength.
        if (!LaunchTransfor)
        {
            LaunchTransfor = GameObject.Find("ThrowPoint(Clone)").transform;
        }
        if (LaunchTransfor.GetComponent<Parabola>() )
        {
            gravity = LaunchTransfor.GetComponent<Parabola>().gravity;
            maxLength = LaunchTransfor.GetComponent<Parabola>().maxLength;
        }
        Vector3 pos = transform.position;
        Vector3 forward = transform.rotation * Vector3.forward * length;

        Vector3 newPos = pos;
        Vector3 lastPos = newPos;

        float dis = 0;
        int timeDrop = 0;
        while (dis < maxLength)
        {
            timeDrop++;
            // Each step moves 0.2 along the initial facing plus a drop that grows by gravity * 0.1
            // per frame. With gravity 0.13, the drops are 0.013, 0.026, 0.039 and so on, so total
            // fall grows quadratically. dis sums the step lengths, and flight ends after maxLength
            // of path.
            newPos = lastPos + forward + Vector3.up * timeDrop * -gravity * .1f;
            dis += Vector3.Distance(lastPos, newPos);
            transform.position = newPos;

            // Turns the object to face along the current step.
            transform.forward = (newPos - lastPos).normalized;

            RaycastHit hit;
            // Casts from the previous point along the step, reaching only length units, to detect
            // a Wall.
            if (Physics.Raycast(lastPos, newPos - lastPos, out hit, length))
            {
                if (hit.collider.tag == "Wall")
                {
				    moving = false;
                    GetComponent<Rigidbody>().useGravity = true;
                     yield break;
                }
            }
           
			lastPos = newPos;

            yield return null;
        }
        moving = false;
    }
}
