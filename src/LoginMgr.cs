/*
 * Shows the login view when this object wakes and removes its mediator by name when it is
 * destroyed.
 */
using PureMVC.Patterns;
using UnityEngine;

public class LoginMgr : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        UIManager.Instance.ShowUI(UIViewID.LOGIN_VIEW);
    }
   
    void OnDestroy()
    {
        Facadex.Instance.RemoveMediator("LOGIN_MEDIATOR");
    }

}
