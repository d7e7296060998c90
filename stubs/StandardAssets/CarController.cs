// Stand-in for the Standard Assets' CarController: drives its object like a plain car (speed toward the throttle, turning with the steering while it rolls), written from the calls in src/.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    // Move(steering -1..1, accel 0..1, footbrake -1..0, handbrake 0..1) sets the speed the car
    // heads for: accel forward up to MaxSpeed (units a second), footbrake backward up to
    // ReverseSpeed, handbrake to a stop; the speed changes by at most Acceleration a second. It
    // turns only while rolling: steering times MaxSteerAngle degrees a second from a tenth of
    // MaxSpeed up, less below, mirrored in reverse. It moves on this frame's time, through a
    // CharacterController or Rigidbody when it has one.
    public class CarController : MonoBehaviour
    {
        public float MaxSpeed = 10f;
        public float ReverseSpeed = 4f;
        public float Acceleration = 8f;
        public float MaxSteerAngle = 60f;

        float speed;

        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1f, 1f);
            accel = Mathf.Clamp(accel, 0f, 1f);
            float brake = -Mathf.Clamp(footbrake, -1f, 0f);
            handbrake = Mathf.Clamp(handbrake, 0f, 1f);
            float dt = Time.deltaTime;

            float wanted = accel * MaxSpeed - brake * ReverseSpeed;
            wanted *= 1f - handbrake;
            float change = Acceleration * dt;
            speed = Mathf.Clamp(wanted, speed - change, speed + change);

            float rolling = MaxSpeed > 0f ? Mathf.Clamp(speed / (0.1f * MaxSpeed), -1f, 1f) : 0f;
            Quaternion turned = Quaternion.Euler(0f, steering * MaxSteerAngle * rolling * dt, 0f) * transform.rotation;
            Vector3 step = turned * Vector3.forward * (speed * dt);
            Bodies.Drive(gameObject, turned, step);
        }
    }
}
