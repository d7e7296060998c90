using UnityEngine;
using UnityEngine.UI;

public class Blingbling : MonoBehaviour {
    Image img;
    int Index = 1;
    void OnEnable()
    {
        // The Image is looked up on each enable, so this object needs an Image component.
        img = GetComponent<Image>();
    }


    void FixedUpdate()
    {
        if (img.color.a >= 254.0f)
        {
            if (img.color.a <= 160.0f)
            {
                Index = -Index;
                float a = img.color.a + Index;
                img.color = new Color(255.0f, 255.0f, 255.0f, a);
            }
        }
    }
}
