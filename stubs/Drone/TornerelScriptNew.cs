// Stand-in for the drone asset's propeller script TornerelScriptNew (base of src/DronePropelersNew.cs); the propellers are drawn nowhere, so their spin is not kept. Written from the calls in src/.
using UnityEngine;

namespace DroneControllerPropelersNew
{
    public class TornerelScriptNew : MonoBehaviour
    {
        public virtual void Awake() { }
        public void RotationInputs() { }
        public void RotationDifferentials() { }
    }
}
