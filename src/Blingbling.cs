/*
 * Makes an Image pulse by changing its alpha by 1/255 each fixed step. The pulse turns downward
 * near 254/255 and upward at 160/255.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blingbling : MonoBehaviour {
    Image img;
    int Index = 1;
    void OnEnable()
    {
        img = GetComponent<Image>();
    }


    void FixedUpdate()
    {
        if (img.color.a * 255.0f >= 254.0f)
        {
            Index = -1;
        }
        else if (img.color.a * 255.0f <= 160.0f)
        {
            Index = 1;
        }
        float a = img.color.a + Index / 255.0f;
        img.color = new Color(255.0f, 255.0f, 255.0f, a);
    }
}
