/*
 * When the battle scene loads, this registers its root with SceneMgr before showing the tank
 * battle view, because the mediator finds scene objects through SceneNow. It also removes the hall
 * mediators and views.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using PureMVC.Patterns;


public class Battle_TankBattleMgr : MonoBehaviour
{
	public GameObject scene;
	void Awake()
	{
		SceneMgr.Instance.SceneNow = scene;
		Facadex.Instance.RemoveMediator("HALL_MEDIATOR");
		Facadex.Instance.RemoveMediator("SCP_MEDIATOR");
		UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
		UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
		UIManager.Instance.ShowUI(UIViewID.TANKBATTLE_VIEW);
	}

	private void OnDestroy()
	{
		Facadex.Instance.RemoveMediator("TANK_BATTLE_MEDIATOR");
	}
}
