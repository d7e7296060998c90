/*
 * A thrown projectile: any collision reports a score code through GETSCORE and then recycles the
 * projectile, hit or miss.
 */
using PureMVC.Interfaces;
using UnityEngine;

public class ShitController : Bullet
{



    #region 系统函数
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Enemy"))
        {
            // An enemy named TagBadAddTime sends 1, any other enemy sends 0, and hitting a
            // Finish-tagged object sends -1.
            if (collision.transform.name.Equals("TagBadAddTime"))
            {
                Facadex.Instance.SendNotification("GETSCORE", 1);
            }
            else
            {
                Facadex.Instance.SendNotification("GETSCORE", 0);

            }
            Debug.Log("Hit the enemy!!");
        }
        else if (collision.transform.CompareTag("Finish"))
        {
            Debug.Log("Hit the Finish!!!!");
            Facadex.Instance.SendNotification("GETSCORE", -1);
        }
        Recycle();
    }
    #endregion

    #region Tool
    private void FallTween(UnityEngine.Events.UnityAction action)
    {

    }
    #endregion
}
