/*
 * Sets up the bottle game scene: on Awake it records its scene root as SceneMgr.SceneNow, removes
 * the hall and SCP mediators and views, and shows the bottle game view; on destroy it removes the
 * battle mediator.
 */
using UnityEngine;
using UnityEngine.UI;

public class Battle_PlayBottleMgr : MonoBehaviour
{
		public GameObject scene;
		void Awake()
		{
				// Battle_PlayBottleMediator.InitPF reads SceneNow as the terrain it rotates and
				// searches.
				SceneMgr.Instance.SceneNow = scene;
		
				Facadex.Instance.RemoveMediator(MediatorsUI.HALL_MEDIATOR);
				Facadex.Instance.RemoveMediator(MediatorsUI.SCP_MEDIATOR);
				UIManager.Instance.DestroyUI(UIViewID.HALL_VIEW);
				UIManager.Instance.DestroyUI(UIViewID.SCP_VIEW);
				UIManager.Instance.ShowUI(UIViewID.PLAY_BOTTLE_VIEW, null);
		}

		void OnDestroy()
		{
				Facadex.Instance.RemoveMediator(MediatorsUI.BATTLE_PLAY_BOTTLE_MEDIATOR);
		}
}
