/*
 * Each frame yaws this object so its forward axis lies along the horizontal line to the
 * Player-tagged object.
 */
using UnityEngine;

public class FaceToPlayer2 : MonoBehaviour {

	GameObject _target;
	
	void Start(){
		_target = GameObject.FindWithTag ("Player");
	}
	void Update () {
		//脸面向player
		if (_target == null) return;
		Vector3 dir = _target.transform.position - transform.position;
		Vector3 temp = Vector3.Cross(Vector3.up,dir);
		Vector3 look = Vector3.Cross(transform.up, temp);
		transform.rotation = Quaternion.LookRotation(look, Vector3.up);
	}
}
