using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/*
* 文件名：Battle_DangerousAmbushMgr.cs
* 文件功能描述：危险埋伏中Mgr
*/

public class Battle_DangerousAmbushMgr : MonoBehaviour {
    #region 变量声明

    /// <summary>
    /// 画面对象
    /// </summary>
    [HideInInspector]
    public GameObject scene;

    /// <summary>
    /// 池对象
    /// </summary>
    [HideInInspector]
    public Transform objPool;

    //实例对象，单例
    private static Battle_DangerousAmbushMgr instance;

    #endregion

    /// <summary>
    /// Unity calls this when it creates the component, so Instance then refers to the scene object.
    /// </summary>
    public Battle_DangerousAmbushMgr()
    {
        instance = this;
    }

    //通过实例，可以调用该类的函数/变量
    public static Battle_DangerousAmbushMgr Instance
    {
        get
        {
            // If no object has been recorded yet, the getter looks for the one in the scene.
            return instance ?? (instance = FindObjectOfType<Battle_DangerousAmbushMgr>());
        }
    }

    /// <summary>
    /// 画面加载进度调用
    /// </summary>
    private void Start()
    {
        //赋值
        scene = this.gameObject;

        //取得objpool对象
        objPool = this.transform.Find("ObjPool");

        //将画面对象保存在SceneMgr类中，方便后续调用
        SceneMgr.Instance.SceneNow = scene;
        // objPool and SceneNow are set before the view is shown. objPool is null until this runs,
        // and the mediator's bullet pool is built with it.
        UIManager.Instance.ShowUI(UIViewID.DANGEROUSAMBUSH_VIEW);
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("DANGEROUS_AMBUSH_MEDIATOR");
    }
}
