// Stand-in for the FPS kit's motor FpsController: walks, runs, crouches, goes prone and jumps its object by the inputs it is given, written from the calls in src/.
using UnityEngine;

// Each frame it moves along inputMoveDirection (flattened, length up to 1) at the speed of its
// stance: prone, crouched, running (inputRun while walking, canRun and standing) or walking.
// With a CharacterController on the object it falls under gravity and jumps on inputJump while
// grounded; without one it slides on the level. inputCrouch and SetCrouch toggle crouching,
// inputProne toggles lying prone.
public class FpsController : MonoBehaviour
{
    public float WalkSpeed = 3f;
    public float RunSpeed = 6f;
    public float CrouchSpeed = 1.5f;
    public float ProneSpeed = 0.75f;
    public float JumpSpeed = 4f;

    public Vector3 inputMoveDirection;
    public bool inputJump;
    public bool inputRun;
    public bool inputCrouch;
    public bool inputProne;
    public bool canRun = true;

    float fallSpeed;

    public bool grounded { get; private set; } = true;
    public bool crouch { get; private set; }
    public bool prone { get; private set; }
    public bool Walking { get; private set; }
    public bool Running { get; private set; }

    public void SetCrouch()
    {
        crouch = !crouch;
        prone = false;
    }

    void Update()
    {
        if (inputCrouch) SetCrouch();
        if (inputProne)
        {
            prone = !prone;
            crouch = false;
        }

        Vector3 direction = inputMoveDirection;
        direction.y = 0f;
        if (direction.magnitude > 1f) direction = direction.normalized;
        Walking = grounded && direction.sqrMagnitude > 0.01f;
        Running = Walking && inputRun && canRun && !crouch && !prone;
        float speed = prone ? ProneSpeed : crouch ? CrouchSpeed : Running ? RunSpeed : WalkSpeed;
        float dt = Time.deltaTime;
        Vector3 step = direction * (speed * dt);

        var cc = (CharacterController)gameObject.GetComponentNoCreate(typeof(CharacterController));
        if (cc == null)
        {
            transform.position += step;
            return;
        }
        if (grounded && inputJump && !crouch && !prone) fallSpeed = JumpSpeed;
        fallSpeed += Physics.gravity.y * dt;
        cc.Move(step + Vector3.up * (fallSpeed * dt));
        grounded = cc.isGrounded;
        if (grounded && fallSpeed < 0f) fallSpeed = 0f;
    }
}
