/*
 * Draws a color picker. A 20×512 hue bar runs red to green to blue and back to red from bottom to
 * top. A 256×256 panel runs from white to the chosen color across the top and fades to black
 * toward the bottom. Each physics step samples the bar at the scrollbar's height and rebuilds the
 * panel from that color. Start builds the bar first because FixedUpdate reads its texture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ColorBoard : MonoBehaviour {
    private Texture2D tex2d;
    private Texture2D tex2d2;
    public RawImage ri;
    public RawImage riBar;
    public Scrollbar scrollBar;
    /// <summary>
    /// Indexed [x, y], with y = 0 at the bottom row.
    /// </summary>
    private Color[,] arrayColor;
    private Color[,] arrayColor2;
    private int TexPixelLength = 256;
    private int TexPixelHeight = 512;
    private int TexPixelWdith = 20;
    //一个园的像素变长
    private int TexPixelPerimeter = 512;
    private int TexPixelDiameter = 256;
    private Texture2D tex2dC;
    public RawImage riCircle;
    private Color[,] arrayColorCircle;

    // Use this for initialization
    void Start () {
        arrayColor2 = new Color[TexPixelWdith, TexPixelHeight];
        SetColorBar();
        arrayColor = new Color[TexPixelLength, TexPixelLength];
        tex2d = new Texture2D(TexPixelLength, TexPixelLength, TextureFormat.RGB24, true);
        ri.texture = tex2d;
        SetColorPanel(Color.red);
    }
	
	void FixedUpdate () {
        if (scrollBar == null) { return; }

        float value = scrollBar.value;
        int height = (int)(value * TexPixelHeight);
        // For example, a value of 0.5 gives row 256. That row lies in the green-to-blue segment
        // (170 to 339), 86 steps in, so the color is about (0, 0.49, 0.51).
        SetColorPanel(tex2d2.GetPixel(0, height));
    }

    /// <summary>
    /// Recomputes all 65,536 panel pixels and uploads them with Apply on every call, so tex2d and
    /// arrayColor from Start must exist first.
    /// </summary>
    public void SetColorPanel(Color endColor) {
        Color[] arrayC=CalcArrayColor(endColor);
        tex2d.SetPixels(arrayC);
        tex2d.Apply();
    }

    public void SetColorBar() {
        Color[] arrayC = CalcArrayColor();
        tex2d2 = new Texture2D(TexPixelWdith, TexPixelHeight, TextureFormat.RGB24, true);
        riBar.texture = tex2d2;
        tex2d2.SetPixels(arrayC);
        tex2d2.Apply();
    }

    private Color[] CalcArrayColor(Color endColor) {
        // The top row goes from white at x = 0 to endColor at x = 255. For red, the offset is (0,
        // -1, -1)/255, which gives white + offset × 255 = red.
        Color offset = (endColor - Color.white) / (TexPixelLength-1);
        for (int i = 0; i < TexPixelLength; ++i) {
            arrayColor[i,TexPixelLength-1]=Color.white+ offset*i;
        }

        for (int i = 0; i < TexPixelLength;++i) {
            // Each column then fades from black at y = 0 to its top-row color at y = 255.
            offset = (arrayColor[i, TexPixelLength-1] - Color.black)/(TexPixelLength-1);
            for (int j = 0; j < TexPixelLength; ++j) {
                arrayColor[i, j] = Color.black + offset * j;
            }
        }

        List<Color> listColor = new List<Color>();
        for (int i = 0; i < TexPixelLength; ++i) {
            for (int j = 0; j < TexPixelLength; ++j) {
                // The outer loop is y and the inner loop is x, giving the row-major, bottom-up
                // order that SetPixels expects.
                listColor.Add(arrayColor[j,i]);
            }
        }
        return listColor.ToArray();
    }

    private Color[] CalcArrayColor() {
        // (512 - 1) / 3 = 170. The anchors are red at 0, green at 170, blue at 340 and red again
        // at 511.
        int h3 = (TexPixelHeight-1)/3;
        for (int i = 0; i < TexPixelWdith; ++i) {
            arrayColor2[i, 0] = Color.red;
            arrayColor2[i, h3] = Color.green;
            arrayColor2[i, h3 + h3] = Color.blue;
            // No later loop reaches row 511, so this line alone sets its color.
            arrayColor2[i, TexPixelHeight-1] = Color.red;
        }

        Color offset = (Color.green - Color.red)/h3;
        for (int i = 0; i < TexPixelWdith; ++i) {
            for (int j = 0; j < h3; ++j) {
                arrayColor2[i, j] = Color.red + offset * j;
            }
        }

        offset = (Color.blue - Color.green) / h3;
        for (int i = 0; i < TexPixelWdith; ++i) {
            for (int j = h3; j < h3*2; ++j) {
                arrayColor2[i, j] = Color.green + offset * (j-h3);
            }
        }

        // The last segment spans 511 - 340 = 171 steps, one more than the other two, so that it
        // ends exactly at red.
        offset = (Color.red - Color.blue) / (TexPixelHeight-1-h3-h3);
        for (int i = 0; i < TexPixelWdith; ++i) {
            for (int j = h3*2; j < TexPixelHeight-1; ++j) {
                arrayColor2[i, j] = Color.blue + offset * (j-h3*2);
            }
        }

        List<Color> listColor = new List<Color>();
        for (int i = 0; i < TexPixelHeight; ++i) {
            for (int j = 0; j < TexPixelWdith; ++j) {
                listColor.Add(arrayColor2[j, i]);
            }
        }
        return listColor.ToArray();
    }

    /// <summary>
    /// Produces the same bar colors as CalcArrayColor() by the same steps, also writing into
    /// arrayColor2.
    /// </summary>
    private Color[] CalcCircleArrayColor() {
        int h3 = (TexPixelHeight - 1) / 3;
        for (int i = 0; i < TexPixelWdith; ++i) {
            arrayColor2[i, 0] = Color.red;
            arrayColor2[i, h3] = Color.green;
            arrayColor2[i, h3 + h3] = Color.blue;
            arrayColor2[i, TexPixelHeight - 1] = Color.red;
        }

        Color offset = (Color.green - Color.red) / h3;
        for (int i = 0; i < TexPixelWdith; ++i) {
            for (int j = 0; j < h3; ++j) {
                arrayColor2[i, j] = Color.red + offset * j;
            }
        }

        offset = (Color.blue - Color.green) / h3;
        for (int i = 0; i < TexPixelWdith; ++i) {
            for (int j = h3; j < h3 * 2; ++j) {
                arrayColor2[i, j] = Color.green + offset * (j - h3);
            }
        }

        offset = (Color.red - Color.blue) / (TexPixelHeight - 1 - h3 - h3);
        for (int i = 0; i < TexPixelWdith; ++i) {
            for (int j = h3 * 2; j < TexPixelHeight - 1; ++j) {
                arrayColor2[i, j] = Color.blue + offset * (j - h3 * 2);
            }
        }

        List<Color> listColor = new List<Color>();
        for (int i = 0; i < TexPixelHeight; ++i) {
            for (int j = 0; j < TexPixelWdith; ++j) {
                listColor.Add(arrayColor2[j, i]);
            }
        }
        return listColor.ToArray();
    }
}
