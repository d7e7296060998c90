/*
 * On each frame, runs the inherited rotation input step and then the rotation differential step.
 */
using UnityEngine;
using DroneControllerPropelersNew;

public class DronePropelersNew : TornerelScriptNew
{
    public override void Awake()
    {
        base.Awake();
    }

    void Update()
    {
        RotationInputs();
        RotationDifferentials();
    }
}
