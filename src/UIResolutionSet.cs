/*
 * Stretches this RectTransform to the screen size and, when the grandparent has a CanvasScaler,
 * sets that scaler's reference resolution to the screen size as well, putting the earlier value
 * back on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResolutionSet : MonoBehaviour
{
    private Vector2 oriResolution;
    void Start()
    {
        bool hasCanvas = transform.parent.parent.GetComponent<CanvasScaler>() ? true : false;
        if (hasCanvas)
        {          
            // Saved before it is overwritten so OnDestroy can restore it.
            oriResolution = transform.parent.parent.GetComponent<CanvasScaler>().referenceResolution;
            transform.parent.parent.GetComponent<CanvasScaler>().referenceResolution = new Vector2(Screen.width, Screen.height);
        }

        GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    void OnDestroy()
    {
        bool hasCanvas = transform.parent.parent.GetComponent<CanvasScaler>() ? true : false;
        if (hasCanvas)
        {
            transform.parent.parent.GetComponent<CanvasScaler>().referenceResolution = oriResolution;
        }
    }
}
