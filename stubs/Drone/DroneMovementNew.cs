// Stand-in for the drone asset's DroneMovementNew (flies its object from the four stick values on each fixed step), written from the calls in src/Battle_AerialVehicleMediator.cs.
using UnityEngine;

public class DroneMovementNew : MonoBehaviour
{
    const float ForwardSpeed = 10f;
    const float SidewaySpeed = 8f;
    const float ClimbSpeed = 5f;
    const float TurnSpeed = 90f;
    const float Response = 4f;

    float forward, sideway, climb, turn;

    // Left stick: y forward (+) / back, x right (+) / left. Right stick: y down (+) / up (the
    // mediator sends -1 for up, jump and ON_UP_B), x turn right (+) / left.
    public void SetInputValue(float lx, float ly, float rx, float ry)
    {
        forward = Mathf.Clamp(ly, -1f, 1f);
        sideway = Mathf.Clamp(lx, -1f, 1f);
        climb = -Mathf.Clamp(ry, -1f, 1f);
        turn = Mathf.Clamp(rx, -1f, 1f);
    }

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        if (turn != 0f) transform.Rotate(0f, turn * TurnSpeed * dt, 0f, Space.World);
        Vector3 ahead = transform.forward;
        ahead.y = 0f;
        ahead = ahead.sqrMagnitude > 1e-6f ? ahead.normalized : Vector3.forward;
        Vector3 side = Vector3.Cross(Vector3.up, ahead);
        Vector3 wanted = ahead * (forward * ForwardSpeed) + side * (sideway * SidewaySpeed) + Vector3.up * (climb * ClimbSpeed);

        Rigidbody body = GetComponent<Rigidbody>();
        if (body == null || body.isKinematic)
        {
            transform.position += wanted * dt;
            return;
        }
        // The rotors hold the drone up against gravity and ease its velocity toward the sticks.
        Vector3 v = Vector3.Lerp(body.velocity, wanted, Mathf.Clamp01(Response * dt));
        if (body.useGravity) v -= Physics.gravity * dt;
        body.velocity = v;
    }
}
