// Stand-in for the Standard Assets' ThirdPersonCharacter: walks its object along the asked move and turns it to face it, written from the calls in src/.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    // Move takes a world direction (length up to 1 counts as that share of full speed) and moves
    // the object for this frame's time at MoveSpeed times MoveSpeedMultiplier, turning it toward
    // the direction at TurnSpeed degrees a second; through a CharacterController or Rigidbody on
    // the object when it has one. Crouch and jump are not modelled.
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float MoveSpeed = 2f;
        public float TurnSpeed = 360f;
        public float MoveSpeedMultiplier = 1f;
        public float AttackSpeedMultiplier = 1f;

        public void Move(Vector3 move, bool crouch, bool jump)
        {
            move.y = 0f;
            if (move.magnitude > 1f) move = move.normalized;
            float dt = Time.deltaTime;
            Vector3 step = move * (MoveSpeed * MoveSpeedMultiplier * dt);
            Quaternion facing = transform.rotation;
            if (move.sqrMagnitude > 1e-6f)
            {
                Quaternion want = Quaternion.LookRotation(move);
                float angle = Quaternion.Angle(facing, want);
                facing = angle <= TurnSpeed * dt ? want : Quaternion.Slerp(facing, want, TurnSpeed * dt / angle);
            }
            var cc = (CharacterController)gameObject.GetComponentNoCreate(typeof(CharacterController));
            var rb = (Rigidbody)gameObject.GetComponentNoCreate(typeof(Rigidbody));
            if (cc != null)
            {
                transform.rotation = facing;
                cc.Move(step + Physics.gravity * dt * dt);
            }
            else if (rb != null)
            {
                rb.MoveRotation(facing);
                rb.MovePosition(rb.position + step);
            }
            else
            {
                transform.rotation = facing;
                transform.position += step;
            }
        }
    }
}
