using UnityEngine;
using UnityEngine.UI;

// A ring sector: the part of the circle drawn is FillAmount (0 to 1), in the graphic's colour.
public class DrawSquald : MaskableGraphic
{
    private float fillAmount = 1f;

    public float FillAmount
    {
        get { return fillAmount; }
        set { fillAmount = Mathf.Clamp01(value); }
    }
}
