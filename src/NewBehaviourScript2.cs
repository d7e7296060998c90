/*
 * Parses a hard-coded notice on Start: the text before the first '%' is split on '-', the piece
 * after the first '-' is split on '*' into names, and every piece is logged.
 */
using UnityEngine;

public class NewBehaviourScript2 : MonoBehaviour 
{
    public NewBehaviourScript2()
    {
    }

	// Use this for initialization
	void Start () 
	{
		string notice = "游戏更新了，请扫描二维码下载新游戏-刺激战场*王者荣耀%游戏更新了，请扫描二维码下载新游戏-刺激战场*王者荣耀";
		string[] messages = notice.Split('%');
		string[] textAndGames = messages[0].Split ('-');
		// The first message needs at least one '-' or indexing [1] throws; here it has one '-' and
		// one '*', so the first log reads 2 ty 2.
		string[] gameNames = textAndGames [1].Split ('*');
		Debug.Log (textAndGames.Length + "   ty   " + gameNames.Length);
		for (int i = 0; i < textAndGames.Length; i++) 
		{
			Debug.Log (textAndGames [i] + "   awr   ");
		}
		for (int i = 0; i < gameNames.Length; i++) 
		{
			Debug.Log (gameNames [i] + "   123   ");
			// A doubled or trailing '*' produces an empty entry, which this branch reports.
			if (gameNames [i] == string.Empty)
			{
				Debug.Log ("hahaahah");
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
