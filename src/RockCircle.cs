using UnityEngine;

// The on-screen stick. Its first child is the handle; the output is the handle's offset from the
// centre divided by the stick's radius (half its width), so (0, 0) at rest and at most 1 long.
public class RockCircle : MonoBehaviour
{
    public Vector2 GetOutput()
    {
        if (transform.childCount == 0)
        {
            return Vector2.zero;
        }
        RectTransform rect = transform as RectTransform;
        float radius = rect != null ? rect.sizeDelta.x / 2f : 0f;
        if (radius <= 0f)
        {
            return Vector2.zero;
        }
        Vector3 offset = transform.GetChild(0).localPosition;
        Vector2 output = new Vector2(offset.x / radius, offset.y / radius);
        float length = output.magnitude;
        return length > 1f ? output / length : output;
    }
}
