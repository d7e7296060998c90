/*
 * When a collider named Basketball(Clone) enters, sends BASKETBALLCOMEIN with value 1, then
 * activates the sibling FishBoneCollectParticles object if it is inactive and plays its particle
 * system.
 */
using UnityEngine;
public class BasketHoopTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Basketball(Clone)")
        {
            Facadex.Instance.SendNotification("BASKETBALLCOMEIN", 1);
            //play特效
            if (transform.parent.Find("FishBoneCollectParticles").gameObject.activeSelf == false)
            {
                transform.parent.Find("FishBoneCollectParticles").gameObject.SetActive(true);
            }
            transform.parent.Find("FishBoneCollectParticles").GetComponent<ParticleSystem>().Play();


        }
    }
}
