using UnityEngine;

public class NewBehaviourScript2 : MonoBehaviour 
{
    public NewBehaviourScript2()
    {
    }

	// Use this for initialization
	void Start () 
	{
		string aaa = "游戏更新了，请扫描二维码下载新游戏-刺激战场*王者荣耀%游戏更新了，请扫描二维码下载新游戏-刺激战场*王者荣耀";
		// Splits on '%', then the first part on '-', then its second piece on '*'; each split here
		// yields two pieces, so the log shows "2   ty   2".
		string[] tt1 = aaa.Split('%');
		string[] tt2 = tt1[0].Split ('-');
		string[] tt3 = tt2 [1].Split ('*');
		Debug.Log (tt2.Length + "   ty   " + tt3.Length);
		for (int i = 0; i < tt2.Length; i++) 
		{
			Debug.Log (tt2 [i] + "   awr   ");
		}
		for (int i = 0; i < tt3.Length; i++) 
		{
			Debug.Log (tt3 [i] + "   123   ");
			// Empty pieces appear only when two delimiters are adjacent or one sits at an end.
			if (tt3 [i] == string.Empty)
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
