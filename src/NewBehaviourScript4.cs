/*
 * Pushes its Rigidbody along its forward axis each time K is released, and hides AddDebug with its
 * own log line.
 */
using UnityEngine;

public class NewBehaviourScript4 : NewBehaviourScript3 
{
    public NewBehaviourScript4()
    {
    }

	void Start () 
	{
		
	}
	
	void Update () 
	{
		if (Input.GetKeyUp (KeyCode.K)) 
		{
			GetComponent<Rigidbody> ().AddForce (gameObject.transform.forward);
		}
	}


	public new void AddDebug()
	{
		Debug.Log ("NewBehaviourScript4");
	}
}
