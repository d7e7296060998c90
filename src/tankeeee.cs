using UnityEngine;

public class tankeeee : MonoBehaviour {

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Needs colliders on both and a non-kinematic Rigidbody on one.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		Debug.Log ("collision: " + collision.gameObject.name);
	}
}
