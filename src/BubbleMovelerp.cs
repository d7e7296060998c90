/*
 * Moves bubble in a straight line from from to to over about ten seconds; Lerp clamps time above
 * 1.
 */
using UnityEngine;

public class BubbleMovelerp : MonoBehaviour {

    public Transform bubble;
    public Transform from;
    public Transform to;
    private float time;

    void Start () {
	
	}
	

	void Update () {
        Debug.Log(Time.deltaTime);    
        time += Time.deltaTime/10;
        bubble.position = Vector3.Lerp(from.position, to.position, time);
    }
}
