/*
 * Sends "SHOP_TRIGGER" true once when the tank comes within 3.9 units and false once when it moves
 * beyond them. isFirstEnter keeps this from repeating every frame; at exactly 3.9, neither branch
 * runs.
 */
using UnityEngine;

public class PolarShop : MonoBehaviour
{
    public GameObject mTank;

    private bool isFirstEnter = true;
    private float dis = 3.9f;

    void Update ()
    {
        if (mTank != null && Vector3.Distance(mTank.transform.position,transform.position) < dis && isFirstEnter)
        {
            isFirstEnter = false;
            Facadex.Instance.SendNotification("SHOP_TRIGGER", true);
            
        }else if(mTank != null && Vector3.Distance(mTank.transform.position, transform.position) > dis && !isFirstEnter)
        {
            isFirstEnter = true;
            Facadex.Instance.SendNotification("SHOP_TRIGGER", false);
        }
	}


}
