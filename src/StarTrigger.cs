/*
 * When a collider whose root object is tagged Player enters, it reports a star and hides itself so
 * it cannot score again.
 */
using UnityEngine;

public class StarTrigger : MonoBehaviour
{
    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            Facadex.Instance.SendNotification(NotificationConstant.GET_STAR);
            gameObject.SetActive(false);
        }
    }
}
