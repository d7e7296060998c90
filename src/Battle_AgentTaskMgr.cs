/*
 * Scene root for the agent-task battle: it exposes the ObjPool transform that the mediator's pool
 * uses, registers itself as the current scene, opens the battle view and removes the battle
 * mediator when destroyed.
 */
using UnityEngine;

public class Battle_AgentTaskMgr : MonoBehaviour
{
    [HideInInspector]
    public GameObject scene;

    [HideInInspector]
    public Transform objPool;

    static Battle_AgentTaskMgr instance ;
    /// <summary>
    /// Each construction overwrites the static reference, so Instance returns the most recently
    /// created manager.
    /// </summary>
    public Battle_AgentTaskMgr()
    {
        instance = this;
    }

    public static Battle_AgentTaskMgr Instance
    {
        get
        {
            // Falls back to constructing a manager when none exists yet.
            return instance ?? (instance = new Battle_AgentTaskMgr());
        }
    }

    void Start ()
    {
        scene = gameObject;
        // objPool is assigned before ShowUI, so it is already set when anything opened by ShowUI
        // reads it.
        objPool = transform.Find("ObjPool");
        SceneMgr.Instance.SceneNow = this.scene;
        UIManager.Instance.ShowUI(UIViewID.AGENTTASK_VIEW);
    }

    private void OnDestroy()
    {
        // Removes the mediator registered under the UI constant when the scene root is destroyed.
        Facadex.Instance.RemoveMediator(MediatorsUI.BATTLE_AGENT_TASK_MEDIATOR);
    }
}
