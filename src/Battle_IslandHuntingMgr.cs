/// <summary>
/// On scene load, records this scene as current, tears down the hall and SCP mediators and views,
/// then shows the island-hunting view, whose mediator is removed on destroy.
/// </summary>
public class Battle_IslandHuntingMgr : UnityEngine.MonoBehaviour {		// Token: 0x04000825 RID: 2085
	public UnityEngine.GameObject scene;

	private void Awake()
	{
		SceneMgr.Instance.SceneNow = this.scene;
		Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
		Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
		UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
		UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
		UIManager.Instance.ShowUI(UIViewID.ISLANDHUNTING_VIEW, null);
	}

	private void OnDestroy()
	{
		Facadex.Instance.RemoveMediator("ISLAND_HUNTING_MEDIATOR");
	}
}
