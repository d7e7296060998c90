/*
 * Opens the color-master UI view on Awake and removes its mediator when destroyed.
 */
using UnityEngine;
public class Battle_ColorMasterMgr : MonoBehaviour {

	void Awake() {
		UIManager.Instance.ShowUI(UIViewID.COLORMASTER_VIEW, null);
	}

	void OnDestroy() {
		Facadex.Instance.RemoveMediator("COLORMASTER_MEDIATOR");
	}
}
