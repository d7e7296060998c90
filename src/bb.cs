/*
 * Logs on construction and from kk; cca is a static integer set to 5.
 */
using UnityEngine;

public class bb
{
	public static int cca = 5;
	public bb()
	{
		Debug.Log ("bbbbbbb");
	}

	public void kk()
	{
		Debug.Log ("kkkkkkkkkk");
	}
}
