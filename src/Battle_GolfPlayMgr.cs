/*
 * Scene entry for the golf level: registers the scene root with SceneMgr, removes the hall and SCP
 * mediators and views, then shows the golf play view.
 */
using UnityEngine;

public class Battle_GolfPlayMgr : MonoBehaviour
{
	public GameObject scene;

	void Awake()
	{
		SceneMgr.Instance.SceneNow = scene;
		Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
		Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
		UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
		UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
		UIManager.Instance.ShowUI(UIViewID.GOLF_PLAY_VIEW);
	}

	void OnDestroy()
	{
		Facadex.Instance.RemoveMediator("GOLF_PLAY_MEDIATOR");
	}

}
