/*
 * Fills one row of the game-over results: SetPlayerInformation writes a localized rank line, the
 * name, and the kill and death counts into the Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunBattleGameOverPlayer : MonoBehaviour {

	public Text Ranking;
	public Text PlayerName;
	public Text KillStr;
	public Text KillNumStr;
	public Text BeKillStr;
	public Text BeKillNumStr;
	
	public void SetPlayerInformation(int rank, string name, int kill, int beKill, bool isLocal)
	{
		// The rank sits between two localized fragments, so rank 3 becomes first fragment, a
		// space, "3", a space, second fragment.
		string mRanking = GameMgr.Instance.GetLanguage ("NetGameOverRankOne") + " " + rank + " " + GameMgr.Instance.GetLanguage ("NetGameOverRankTwo");
		Ranking.text = mRanking;
		// The local player's name is tinted red, and other rows are set back to white explicitly.
		if (isLocal) {
			PlayerName.color = new Color(1f,0.3f,0.3f,1);
		} else {
			PlayerName.color = new Color(1,1,1,1);
		}
		PlayerName.text = name;
		KillStr.text = GameMgr.Instance.GetLanguage ("NetSkillPlayer") + " ";
		KillNumStr.text = kill.ToString ();
		BeKillStr.text = GameMgr.Instance.GetLanguage ("NetBeSkillPlayer") + " ";
		BeKillNumStr.text = beKill.ToString ();
		
	}	
}
