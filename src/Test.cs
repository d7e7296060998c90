using UnityEngine;

/// <summary>
/// All methods have empty bodies, so attaching it changes no behaviour.
/// </summary>
public class Test : MonoBehaviour 
{
    public Test()
    {
    }

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	void PrintSomething()
	{
		
	}
}
