using UnityEngine;

// Flight settings a launch point gives the Radar shot it throws; the defaults are Radar's own.
public class Parabola : MonoBehaviour
{
    [Range(0.0f, 1f)]
    public float gravity = 0.13f;
    public float maxLength = 50;
}
