/*
 * A base view whose root GameObject is cloned from viewRootCache and driven by UIManager through
 * public flags. OnRegister sets its types once, OnInit clones and parents the root, and OnShow and
 * OnHide toggle it. Normal views switch instantly, while dialog views pop with a scale overshoot
 * and image fade, setting isShow and clearing isBusy only when the tween chain completes. isBusy
 * stops a second init, show or hide from starting meanwhile. OnDestroy kills tweens and destroys
 * the root; OnRemove also forgets the prefab.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityEngine.Events;

public abstract class UIView : IUIView
{
    /// <summary>
    /// UI根节点
    /// </summary>
    public GameObject viewRootCache;

    /// <summary>
    /// UI根节点
    /// </summary>
    public GameObject viewRoot;

    /// <summary>
    /// 是否已经初始化
    /// </summary>
    public bool isInit;

    /// <summary>
    /// 是否已经注册
    /// </summary>
    public bool isRegister;

    /// <summary>
    /// 是否已经显示
    /// </summary>
    public bool isShow;

    /// <summary>
    /// UI类型
    /// </summary>
    public UIViewType viewType;

    /// <summary>
    /// 组件类型
    /// </summary>
    public UIType uiType = UIType.OverlayUI;

    /// <summary>
    /// 视图中介
    /// </summary>
    public Mediatorx ThisMediator;

    /// <summary>
    ///  UI中所有Image(如果为弹窗类则全部渐显渐隐)
    /// </summary>
    private Image[] allImages;

    /// <summary>
    /// Alpha颜色
    /// </summary>
    private Color colorAlpha = new Color(0, 0, 0, 0);

    /// <summary>
    /// 黑色颜色
    /// </summary>
    private Color colorBlack = new Color(0, 0, 0, 1);

    /// <summary>
    /// 白色颜色
    /// </summary>
    private Color colorNormal = Color.white;

    /// <summary>
    /// Scale
    /// </summary>
    private Vector3 normalScale = Vector3.one;

    /// <summary>
    /// 是否繁忙(繁忙用于保证View动画没有清空)
    /// </summary>
    public bool isBusy;

    /// <summary>
    /// viewRootCache must be given a prefab before OnInit, since that is what Object.Instantiate
    /// clones.
    /// </summary>
    protected UIView()
    {
        viewRootCache = null;
    }

    /// <summary>
    /// 只是重注册类型(谨慎使用)
    /// </summary>
    public virtual void OnRegisterType(UIViewType viewType, UIType uiType)
    {
        // Unlike OnRegister, this overwrites the types even after registration and leaves
        // isRegister alone; a root that already exists is not re-parented.
        this.viewType = viewType;
        this.uiType = uiType;
    }

    /// <summary>
    /// 注册View
    /// </summary>
    /// <param name="viewType">UI类型</param>
    /// <param name="uiType">组件类型</param>
    public virtual void OnRegister(UIViewType viewType, UIType uiType)
    {
        // A second call is ignored, so the first registration's types remain.
        if (isRegister) return;
        this.viewType = viewType;
        this.uiType = uiType;
        isRegister = true;
    }

    /// <summary>
    /// 初始化View
    /// </summary>
    public virtual void OnInit()
    {
        if (isInit || isBusy) return;
        isBusy = true;
        viewRoot = Object.Instantiate(viewRootCache);
        // Cuts the name at its first '(' to drop the clone suffix: "Panel(Clone)" becomes "Panel".
        viewRoot.name = viewRoot.name.Split('(')[0];
        if (viewType == UIViewType.NormalUI)
        {
            switch (uiType)
            {
                case UIType.ARCameraUI:
                    viewRoot.transform.SetParent(UIManager.Instance.ARCameraUI.UIRoot, false);
                    break;
                case UIType.UICameraUI:
                    viewRoot.transform.SetParent(UIManager.Instance.UICameraUI.UIRoot, false);
                    break;
                case UIType.SpaceUI:
                    viewRoot.transform.SetParent(UIManager.Instance.CameraSpaceworldUi.UIRoot, false);
                    break;
                case UIType.OverlayUI:
                default:    //默认放在overlayUI
                    viewRoot.transform.SetParent(UIManager.Instance.OverlayUI.Find("UIRoot"), false);
                    break;
            }
        }
        else
        {
            viewRoot.transform.SetParent(UIManager.Instance.PopUpRoot, false);
            // Dialogs start invisible: scale zero and every collected Image transparent, with the
            // prefab's scale kept as OnShow's target. Only Images active at this point are
            // collected.
            allImages = viewRoot.GetComponentsInChildren<Image>();
            normalScale = viewRoot.transform.localScale;
            viewRoot.transform.localScale = Vector3.zero;
            for (int i = 0; i < allImages.Length; ++i)
            {
                allImages[i].color = colorAlpha;
            }
        }
        // Each init creates a new Mediatorx, which UIManager enables and disables around show and
        // hide.
        ThisMediator = new Mediatorx();
        isInit = true;
        isBusy = false;
    }

    /// <summary>
    /// 当视图被显示
    /// </summary>
    public virtual void OnShow(UnityAction callBack = null)
    {
        if (isShow || isBusy) return;
        isBusy = true;
        viewRoot.SetActive(true);
        if (viewType == UIViewType.NormalUI)
        {
            var allButtons = viewRoot.GetComponentsInChildren<Button>();
            foreach (Button _item in allButtons)
            {
                _item.enabled = true;
            }
            isShow = true;
            isBusy = false;
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            // Images fade to pure white over 0.4 s whatever their prefab color. Meanwhile the root
            // grows to 1.2x in 0.25 s and settles back in 0.15 s. Only after those 0.4 s are
            // buttons enabled, isShow set and the callback run.
            for (int i = 0; i < allImages.Length; ++i)
            {
                allImages[i].DOColor(colorNormal, 0.4f);
            }
            viewRoot.transform.DOScale(normalScale * 1.2f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                viewRoot.transform.DOScale(normalScale, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    var allButtons = viewRoot.GetComponentsInChildren<Button>();
                    foreach (Button _item in allButtons)
                    {
                        _item.enabled = true;
                    }
                    isShow = true;
                    isBusy = false;
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
            });
        }
    }

    /// <summary>
    /// 当视图被关闭
    /// </summary>
    public virtual void OnHide(UnityAction callBack = null)
    {
        if (!isShow || isBusy) return;
        isBusy = true;
        // Buttons are disabled first, so nothing can be clicked during the hide; OnShow enables
        // them again.
        var allButtons = viewRoot.GetComponentsInChildren<Button>();
        foreach (Button _item in allButtons)
        {
            _item.enabled = false;
        }
        if (viewType == UIViewType.NormalUI)
        {
            viewRoot.SetActive(false);
            isShow = false;
            isBusy = false;
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            // Dialog hide: swell to 1.2x over 0.15 s, then shrink to zero in 0.25 s while the
            // images fade out. The root is deactivated and isShow cleared 0.4 s after the start.
            viewRoot.transform.DOScale(normalScale * 1.2f, 0.15f).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = 0; i < allImages.Length; ++i)
                {
                    allImages[i].DOColor(colorAlpha, 0.4f);
                }
                viewRoot.transform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    viewRoot.SetActive(false);
                    isShow = false;
                    isBusy = false;
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
            });
        }
    }

    /// <summary>
    /// 当销毁视图时
    /// </summary>
    public virtual void OnDestroy()
    {
        if (viewRoot == null)
            return;
        // Tweens are killed before the destroy, so their OnComplete callbacks never touch a
        // destroyed root. With no root, the method returns and leaves every flag as it was.
        viewRoot.transform.DOKill();
        if (allImages != null)
        {
            for (int i = 0; i < allImages.Length; ++i)
            {
                allImages[i].DOKill();
            }
        }
        UnityEngine.Object.Destroy(viewRoot);
        isRegister = false;
        isInit = false;
        isShow = false;
        isBusy = false;
    }

    /// <summary>
    /// 当移除视图时
    /// </summary>
    public virtual void OnRemove()
    {
        // Once viewRootCache is forgotten, OnInit cannot clone this view again until a new prefab
        // is assigned.
        OnDestroy();
        if (viewRootCache != null)
        {
            viewRootCache = null;
        }
    }


    /// <summary>
    /// Per-frame hooks, empty here; UIManager calls them only while isShow is set.
    /// </summary>
    public virtual void Update()
    {

    }

    public virtual void FixedUpdate()
    {

    }

    public virtual void LateUpdate()
    {

    }

    public virtual void showWSUI(string childName)
    {
        // Activates the child that TransformHelper.GetChild finds under viewRoot, so the view must
        // be initialised first.
        TransformHelper.GetChild(viewRoot.transform, childName).gameObject.SetActive(true);
    }

    public virtual void showWSUI(string childName, Vector3 worldPosVector3, Quaternion worldQuaternion, Vector3 localScale)
    {
        // Places the child by world position and rotation, but applies scale as local scale.
        Transform child = TransformHelper.GetChild(viewRoot.transform, childName);
        child.gameObject.SetActive(true);
        child.position = worldPosVector3;
        child.rotation = worldQuaternion;
        child.localScale = localScale;
    }


    public virtual void showWSUI(string childName, Vector3 worldPosVector3, Quaternion worldQuaternion)
    {
        // The same as the overload above, except the child's scale is left unchanged.
        Transform child = TransformHelper.GetChild(viewRoot.transform, childName);
        child.gameObject.SetActive(true);
        child.position = worldPosVector3;
        child.rotation = worldQuaternion;
    }


}
