using UnityEngine;

public class NewBehaviourScript3 : MonoBehaviour 
{
    public NewBehaviourScript3()
    {
    }

	void Start () 
	{
		
	}

	public void AddDebug()
	{
		Debug.Log ("NewBehaviourScript3");
	}


	public string GetString(string p_str)
	{
		char[] _tt1 = p_str.ToCharArray ();
		string _tt2 = string.Empty;
		// The integer Random.Range excludes the maximum, so the shift is 1 to 5.
		int _index = Random.Range (1, 6);
		for (int i = 0; i < _tt1.Length; i++) 
		{
			Debug.Log (_index + " " + (char)(_tt1 [i] + _index));
			// a–l shift up and m–z shift down, so results stay letters: with shift 3, 'a' becomes
			// 'd' and 'm' becomes 'j'. Other characters are dropped.
			if ('a' <= _tt1 [i] && _tt1 [i] <= 'l') 
			{
				_tt2 += (char)(_tt1 [i] + _index);
			}
			else if ('l' < _tt1 [i] && 'z' >= _tt1 [i]) 
			{
				_tt2 += (char)(_tt1 [i] - _index);
			}
			else if ('A' <= _tt1 [i] && _tt1 [i] <= 'L') 
			{
				_tt2 += (char)(_tt1 [i] + _index);
			}
			else if ('L' < _tt1 [i] && 'Z' >= _tt1 [i]) 
			{
				_tt2 += (char)(_tt1 [i] - _index);
			}
		}
		return _tt2;
	}

	void Update () 
	{
	
	}
}
