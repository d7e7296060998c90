/*
 * Scores a dart when it collides with a tagged board zone, and removes darts that score nothing.
 * On a hit, the dart is frozen, its points are computed from the zone tag and the hit collider's
 * name, and DART_KNOCK is sent with them; isAll lets only the first scoring contact count.
 * SetIsFirst re-arms or blocks every flag at once. OnDartUnAble later blinks and recycles a dart
 * that never reached a zone, then sends DART_DISAPPEAR.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

/// <summary>
/// 飞镖触碰碰盘playingview
/// </summary>
public class DartTrigger : MonoBehaviour
{
    private bool isOut;
    private bool isOne;
    private bool isTwo;
    private bool isDouble;
    private bool isTriple;
    private bool isFifty;
    private bool isTwentyFive;
    /// <summary>
    /// Set by every handled tag. While it is true, every later collision is ignored and DartHide
    /// leaves the dart in place.
    /// </summary>
    private bool isAll;
    private int goal;

    private static Dictionary<string, int> dcd;

    private void OnCollisionEnter(Collision collision)
    {
        switch (collision.gameObject.tag)
        {
            case "DartOut":
                // The DartOut zone scores 0 but still sets isAll, so the dart stops and counts as
                // landed.
                if (!isOut&&!isAll)
                {
                    isOut = true;
                    isAll = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    Facadex.Instance.SendNotification("DART_KNOCK", 0);
                     
                 
                }            
                break;
            case "DartOne":
                if (!isOne&&!isAll)
                {
                    isOne = true;
                    isAll = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    // The hit collider's name is parsed as the base points. A name that is not an
                    // integer makes int.Parse throw FormatException, and no notification is sent.
                    goal = int.Parse(collision.transform.name);
                    Facadex.Instance.SendNotification("DART_KNOCK", goal);

                }
                break;
            case "DartTwo":
                if (!isTwo&&!isAll)
                {
                    isTwo = true;
                    isAll = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    goal = int.Parse(collision.transform.name);
                    Facadex.Instance.SendNotification("DART_KNOCK", goal);
 
                }
                break;
            case "DartDouble":
                if (!isDouble&&!isAll)
                {
                    isDouble = true;
                    isAll = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                    // Double zone: the name is multiplied by two, so a collider named 20 gives 40.
                    goal = int.Parse(collision.transform.name) * 2;
                    Facadex.Instance.SendNotification("DART_KNOCK", goal);

                }
                break;
            case "DartTriple":
                if (!isTriple && !isAll)
                {
                    isTriple = true;
                    isAll = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();

                    // Triple zone: a collider named 20 gives 60.
                    goal = int.Parse(collision.transform.name) * 3;
                    Facadex.Instance.SendNotification("DART_KNOCK", goal);

                }
                break;
            case "DartFifty":
                if (!isFifty && !isAll)
                {
                    isFifty = true;
                    isAll = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                   
                    // Fixed 50 points that ignore the collider's name. DartTwentyFive below works
                    // the same way with 25.
                    goal = 50;
                    Facadex.Instance.SendNotification("DART_KNOCK", goal);

                }

                break;
            case "DartTwentyFive":
                if (!isTwentyFive && !isAll)
                {
                    isTwentyFive = true;
                    isAll = true;
                    gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                    gameObject.GetComponent<Rigidbody>().Sleep();
                   
                    goal = 25;
                    Facadex.Instance.SendNotification("DART_KNOCK", goal);

                }
                break;
            default:
                break;
        }
    }

    //设置是否能进行事件监听的触发
    public void SetIsFirst(bool isFirsr)
    {
        // Writes one value to every flag. False re-arms the dart so its next zone hit scores; true
        // makes OnCollisionEnter ignore every tag and stops DartHide from recycling it.
        isOut = isFirsr;
        isOne = isFirsr;
        isTwo = isFirsr;
        isDouble = isFirsr;
        isTriple = isFirsr;
        isFifty = isFirsr;
        isTwentyFive = isFirsr;
        isAll = isFirsr;

    }

    #region 飞镖不可用
    public void OnDartUnAble(float time, BufferPoolContorller controller)
    {
        // With a null controller, nothing starts, so the dart is neither hidden nor recycled.
        if (controller != null)
        {
            StartCoroutine(DartHide(time, controller));
        }
    }

    private IEnumerator DartHide(float time, BufferPoolContorller controller)
    {
        // Waits until the end of the current frame, then the given number of seconds.
        yield return new WaitForEndOfFrame();
        //未命中的飞镖在time秒过后会被隐藏
        yield return new WaitForSeconds(time);
        // Only darts that never reached a scoring zone are removed. The check runs after the
        // delay, so a hit during the wait keeps the dart.
        if (controller != null && (!isAll))
        {
            // Blinks four times. Each cycle waits 0.04 s, hides the mesh, waits 0.03 s and shows
            // it again, about 0.28 s in all, and the dart ends visible.
            for (int i = 0; i < 4; i++)
            {
                yield return new WaitForSeconds(0.04f);
                gameObject.GetComponent<MeshRenderer>().enabled = false;

                yield return new WaitForSeconds(0.03f);
                gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
          
            // Returns the dart to the pool, then tells listeners it disappeared.
            controller.Recycle(gameObject,true);
            Facadex.Instance.SendNotification("DART_DISAPPEAR");
        }
    } 
    #endregion
}
