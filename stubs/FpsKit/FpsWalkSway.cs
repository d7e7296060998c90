// Stand-in for the FPS kit's walk sway on the weapon holder: keeps the bobbing amount the weapons set (the bob itself is not drawn), written from the calls in src/.
using UnityEngine;

public class FpsWalkSway : MonoBehaviour
{
    public float bobbingAmount = 0.05f;
}
