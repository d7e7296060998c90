/*
 * Names the axis a joystick input drives: none, forward, sideward, upward or rotation.
 */
using UnityEngine;
using DroneControllerNew;
using UnityEngine.SceneManagement;

namespace DroneControllerNew
{
    public enum JoystickDrivingAxis { none, forward, sideward, upward, rotation }
}
