/*
 * Sets this element's RectTransform width to the screen pixel width once at startup, in two screen
 * cases only.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackBlackWidth : MonoBehaviour
{
    private int xrWidth = 1792; //iPhone XR Weidth
    private int xrHeight = 828; //iPhone XR Height
	// Use this for initialization
	void Start ()
	{
	    // Only an exact 1792x828 screen, or any screen at least 1920 pixels wide, is stretched;
	    // every other size keeps its layout width.
	    if (Screen.width == xrWidth && Screen.height == xrHeight)
	    {
	        transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
	    }
        else if (Screen.width >= 1920)
        {
            transform.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width);
        }
        
	}
}
