using UnityEngine;

public class cc : MonoBehaviour 
{
	public NewBehaviourScript1 jjj;
	private bb uu;

    public cc()
    {
    }

	// Use this for initialization
	void Start () 
	{
		Debug.Log ("33333333333: " + bb.cca);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Unity reports destroyed objects as null, so once jjj is destroyed uu keeps the last bb
		// it fetched.
		if (jjj != null) 
		{
			bbbbb();
			uu = jjj.GetBB ();
		}
		uu.kk ();
	}

	void bbbbb()
	{
		Debug.Log ("33333333333");
	}
}
