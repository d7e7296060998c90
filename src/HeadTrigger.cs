/*
 * A Bullet entering this collider turns it into a trigger and, if the parent has a
 * PasserController, reports a head hit at this object's position.
 */
using UnityEngine;

public class HeadTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider collision)
    {
        if (collision.transform.tag == "Bullet")
        {
            GetComponent<Collider>().isTrigger = true;
            if (transform.parent.GetComponent<PasserController>())
            transform.parent.GetComponent<PasserController>().HitHead(collision, transform.position);
        }
    }
}
