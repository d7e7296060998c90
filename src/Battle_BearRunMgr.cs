/*
 * Opens the bear-run view on Awake and unregisters its mediator when destroyed.
 */
using UnityEngine;

//负责Battle_BearRun的逻辑，只负责M层模块的加载和销毁
public class Battle_BearRunMgr : MonoBehaviour
{
    private void Awake()
    {
        UIManager.Instance.ShowUI(UIViewID.BEARRUN_VIEW, null);
    }

    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("BEARRUN_MEDIATOR");
    }
}
