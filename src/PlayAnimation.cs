/*
 * Plays the legacy Animation's "Walk" clip on this object when it starts.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{

    private Animation[] mAni;

	void Start ()
    {
        transform.GetComponent<Animation>().Play("Walk");
    }
	
	void Update ()
    {
	
	}
}
