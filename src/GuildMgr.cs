/*
 * When destroyed, unregisters the guide mediator and destroys the guide view.
 */
using UnityEngine;

public class GuildMgr : MonoBehaviour
{
    void Awake()
    {
      
    }

    private void OnDestroy()
    {
        Facadex.Instance.RemoveMediator(MediatorsUI.GUILD_MEDIATOR);
        UIManager.Instance.DestroyUI(UIViewID.GUILD_VIEW);
    }
}
