using UnityEngine;

public class FaceToPlayer : MonoBehaviour {
    private GameObject _target;
	// Use this for initialization
	void Start ()
	{
	    _target = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		
	    // A player not found at Start is never looked up again.
	    if (_target == null)
	    {
	        return;
	    }
        transform.LookAt(_target.transform);
	}
}
