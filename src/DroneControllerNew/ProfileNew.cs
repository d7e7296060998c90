/*
 * Holds drone tuning values for hover forces, speed limits, movement, tilt, rotation, slow-down
 * time and a sound amplifier; because it is serializable, Unity can show and save it in the
 * inspector.
 */
using UnityEngine;

namespace DroneControllerNew
{
    [System.Serializable]
    public class ProfileNew
    {
        public float droneSoundAmplifier;
        public float forceDownHover;
        public float forceUpHover;
        public int maxForwardSpeed;
        public int maxSidewaySpeed;
        public float movementForwardSpeed;
        public float rotationAmount;
        public float sideMovementSpeed;
        public float slowDownTime;
        public float tiltMovementSpeed;
        public float tiltNoMovementSpeed;
        public float wantedForwardTilt;
        public float wantedSideTilt;
    }
}
