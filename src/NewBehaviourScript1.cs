/*
 * Creates a bb when the component starts, hands it out through GetBB, and a coroutine destroys
 * this GameObject three seconds later.
 */
using UnityEngine;
using System.Collections;

public class NewBehaviourScript1 : MonoBehaviour 
{
	public bb b;
    public NewBehaviourScript1()
    {
    }

	// Use this for initialization
	void Start () 
	{
		b = new bb ();
		StartCoroutine (ggg ());
	}

	public bb GetBB()
	{
		return b;
	}

	private IEnumerator ggg()
	{
		yield return new WaitForSeconds (3f);
		Destroy (gameObject);
	}
}
