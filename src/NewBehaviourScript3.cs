/*
 * Offers a debug log that the subclass hides, and GetString, which shifts every ASCII letter by
 * one random amount and drops all other characters.
 */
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
		char[] _chars = p_str.ToCharArray ();
		string _result = string.Empty;
		// Unity's integer Random.Range excludes the maximum, so the shift is 1 to 5 and the same
		// for the whole string.
		int _index = Random.Range (1, 6);
		for (int i = 0; i < _chars.Length; i++) 
		{
			Debug.Log (_index + " " + (char)(_chars [i] + _index));
			// a–l move up and m–z move down, so with shift 5 'l' becomes 'q' and 'm' becomes 'h',
			// keeping each result a letter of the same case.
			if ('a' <= _chars [i] && _chars [i] <= 'l') 
			{
				_result += (char)(_chars [i] + _index);
			}
			else if ('l' < _chars [i] && 'z' >= _chars [i]) 
			{
				_result += (char)(_chars [i] - _index);
			}
			else if ('A' <= _chars [i] && _chars [i] <= 'L') 
			{
				_result += (char)(_chars [i] + _index);
			}
			else if ('L' < _chars [i] && 'Z' >= _chars [i]) 
			{
				_result += (char)(_chars [i] - _index);
			}
		}
		// Characters matching no branch, such as digits, spaces or non-ASCII letters, are left
		// out, so the result can be shorter than the input.
		return _result;
	}

	void Update () 
	{
	
	}
}
