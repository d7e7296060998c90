// Stand-in for the game engine's Rigidbody and ConstantForce (bodies move by velocity and gravity each fixed step; nothing pushes back), written from the calls in src/.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public class Rigidbody : Component
    {
        Vector3 linearVelocity;
        Vector3 spin;
        Vector3 force;
        Vector3 torque;
        Vector3 velocityChange;
        Vector3 spinChange;
        bool sleeping;

        public Rigidbody() { PhysicsWorld.Add(this); }

        public Vector3 velocity
        {
            get { return linearVelocity; }
            set { linearVelocity = value; if (value.sqrMagnitude > 0f) sleeping = false; }
        }
        public Vector3 angularVelocity
        {
            get { return spin; }
            set { spin = value; if (value.sqrMagnitude > 0f) sleeping = false; }
        }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value) constraints |= RigidbodyConstraints.FreezeRotation;
                else constraints &= ~RigidbodyConstraints.FreezeRotation;
            }
        }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }

        public void Sleep()
        {
            sleeping = true;
            linearVelocity = spin = force = torque = velocityChange = spinChange = Vector3.zero;
        }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }

        // Forces wait for the next fixed step, as in the engine.
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: force += f; break;
                case ForceMode.Acceleration: force += f * mass; break;
                case ForceMode.Impulse: velocityChange += f / Mass; break;
                case ForceMode.VelocityChange: velocityChange += f; break;
            }
            sleeping = false;
        }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f), ForceMode.Force); }
        public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }

        // Torque turns a unit body: the angular velocity changes by torque / mass.
        public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
        public void AddTorque(Vector3 t, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: torque += t; break;
                case ForceMode.Acceleration: torque += t * mass; break;
                case ForceMode.Impulse: spinChange += t / Mass; break;
                case ForceMode.VelocityChange: spinChange += t; break;
            }
            sleeping = false;
        }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
        public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }

        float Mass { get { return mass > 0f ? mass : 1f; } }

        internal bool Simulated { get { return !destroyed && go != null && !isKinematic && go.activeInHierarchy; } }

        // The last fixed step's move, which a continuous body's contacts sweep over.
        internal Vector3 lastStep;

        internal void Integrate(float dt)
        {
            lastStep = Vector3.zero;
            if (!Simulated || sleeping) return;
            Transform t = transform;
            Vector3 p = t.position;
            if (p.y < -1000f) return;
            Vector3 v = linearVelocity + force / Mass * dt + velocityChange;
            if (useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + Math.Max(0f, drag) * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            Vector3 w = spin + torque / Mass * dt + spinChange;
            w *= 1f / (1f + Math.Max(0f, angularDrag) * dt);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            force = torque = velocityChange = spinChange = Vector3.zero;
            linearVelocity = v;
            spin = w;
            lastStep = v * dt;
            if (v.sqrMagnitude > 0f) t.position = p + v * dt;
            float rate = w.magnitude;
            if (rate > 0f) t.rotation = Quaternion.AngleAxis(rate * dt * 57.29578f, w / rate) * t.rotation;
            if (v.sqrMagnitude < 1e-8f && w.sqrMagnitude < 1e-8f) sleeping = true;
        }

        internal override void OnComponentDestroyed() { PhysicsWorld.Remove(this); }
    }

    // Adds its forces to the object's Rigidbody on each fixed step.
    [RequireComponent(typeof(Rigidbody))]
    public class ConstantForce : Behaviour
    {
        public ConstantForce() { PhysicsWorld.Add(this); }

        public Vector3 force { get; set; }
        public Vector3 relativeForce { get; set; }
        public Vector3 torque { get; set; }
        public Vector3 relativeTorque { get; set; }

        internal void Apply()
        {
            if (destroyed || go == null || !enabled || !go.activeInHierarchy) return;
            var rb = (Rigidbody)go.GetComponentNoCreate(typeof(Rigidbody));
            if (rb == null) return;
            if (force.sqrMagnitude > 0f) rb.AddForce(force);
            if (relativeForce.sqrMagnitude > 0f) rb.AddRelativeForce(relativeForce);
            if (torque.sqrMagnitude > 0f) rb.AddTorque(torque);
            if (relativeTorque.sqrMagnitude > 0f) rb.AddTorque(transform.TransformDirection(relativeTorque));
        }

        internal override void OnComponentDestroyed() { PhysicsWorld.Remove(this); }
    }

    // For the kits' vehicles: turns and moves an object the way its body moves, through its
    // CharacterController (with gravity), its Rigidbody, or else its transform.
    internal static class Bodies
    {
        internal static void Drive(GameObject go, Quaternion turned, Vector3 step)
        {
            float dt = Time.deltaTime;
            var cc = (CharacterController)go.GetComponentNoCreate(typeof(CharacterController));
            var rb = (Rigidbody)go.GetComponentNoCreate(typeof(Rigidbody));
            if (cc != null)
            {
                go.transform.rotation = turned;
                cc.Move(step + Physics.gravity * dt * dt);
            }
            else if (rb != null)
            {
                rb.MoveRotation(turned);
                rb.MovePosition(rb.position + step);
            }
            else
            {
                go.transform.rotation = turned;
                go.transform.position += step;
            }
        }
    }
}
