/*
 * Sets up the onboard battle scene on Awake: loads enemy behaviour textures, records the scene,
 * tears down hall and SCP mediators and views, and shows the onboard view.
 */
using UnityEngine;

public class Battle_OBMgr : MonoBehaviour {
	public GameObject scene;
	//处理场景里面所需要的
	void Awake() {
		HandleEnemyMove.HandleTextures(FilesManager.Instance.GetFile<Texture2D[]>("ONBOARDENEMYBEHAVIOURTEXTURES"));
		SceneMgr.Instance.SceneNow = scene;
		//关闭大厅
		Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
		Facadex.Instance.RemoveMediator("SCP_MEDIATOR");

		UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
		UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);

		UIManager.Instance.ShowUI(UIViewID.ONBOARD_VIEW, null);
	}
	void OnDestroy()
	{
		// Removes the mediator that Battle_OnboardView registers under this name in OnInit.
		Facadex.Instance.RemoveMediator("BATTLE_OB_MEDIATOR");
	}
}
