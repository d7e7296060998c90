/*
 * Eases the camera toward a spot above and behind the target on each physics step. SetTarget must
 * be called before FixedUpdate runs, because FixedUpdate reads the target's transform.
 */
using UnityEngine;

public class CameraFollowFixUpdate : MonoBehaviour {
	
	private Transform mTarget;
	private Vector3 disPos;

	private float mDistanceUp = 5f;
	private float mDistanceAway = 5f;
	private float mSmooth = 2f;

	private float camDepthSmooth = 2f;	//相机层级平滑

	public void SetTarget(Transform target, float distanceAway, float distanceUp, float smooth)
	{
		mTarget = target;

		mDistanceAway = distanceAway;
		mDistanceUp = distanceUp;
		mSmooth = smooth;
	}

	void FixedUpdate () 
	{
		disPos = mTarget.position + Vector3.up * mDistanceUp
			- mTarget.forward * mDistanceAway;
		
		// A fixed share of the remaining gap closes on each step: with a 0.02 s step and mSmooth
		// 2, that is 4% of the gap.
		transform.position = Vector3.Lerp(transform.position, disPos, Time.deltaTime * mSmooth);
		transform.rotation = Quaternion.Lerp(transform.rotation, mTarget.rotation, Time.deltaTime * mSmooth);
	}
	
}
