// Stand-in for the FPS kit's WeaponCrosshair: a script switched on and off (nothing is drawn), written from the calls in src/.
using UnityEngine;

public class WeaponCrosshair : MonoBehaviour
{
}
