/*
 * Shows the color-matching view on wake and removes its mediator, by the same name, on destroy.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;


public class Battle_ColorMatchingMgr : MonoBehaviour {
    private void Awake() {
        UIManager.Instance.ShowUI(UIViewID.COLORMATCHING_VIEW, null);
    }

    private void OnDestroy() {
        Facadex.Instance.RemoveMediator("COLORMATCHING_MEDIATOR");
    }
}
