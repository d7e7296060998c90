// Stand-in for the game engine's navigation (no mesh: a NavMeshAgent walks straight to its destination at its speed), written from the calls in src/.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshData : Object
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
    }

    public struct NavMeshDataInstance
    {
        internal int id;

        public bool valid { get { return id != 0 && NavMesh.loaded.Contains(id); } }
        public void Remove() { NavMesh.RemoveNavMeshData(this); }
    }

    public static class NavMesh
    {
        internal static readonly HashSet<int> loaded = new HashSet<int>();
        static int nextId = 1;

        public const int AllAreas = -1;

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData)
        {
            return AddNavMeshData(navMeshData, Vector3.zero, Quaternion.identity);
        }

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation)
        {
            if (navMeshData == null) return default(NavMeshDataInstance);
            var inst = new NavMeshDataInstance { id = nextId++ };
            loaded.Add(inst.id);
            return inst;
        }

        public static void RemoveNavMeshData(NavMeshDataInstance handle) { loaded.Remove(handle.id); }
    }

    public class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();

        static NavMeshAgent() { EngineRuntime.AfterUpdate += UpdateAll; }

        Vector3 target;
        bool hasTarget;
        bool moving;
        bool stopped;

        public NavMeshAgent() { agents.Add(this); }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity { get; private set; }
        /// <summary>
        /// Always true in this stub; in Unity it is true only while the agent stands on a loaded
        /// mesh.
        /// </summary>
        public bool isOnNavMesh { get { return true; } }
        /// <summary>
        /// These are always false and PathComplete here because no path is computed; in Unity a
        /// path can still be pending, or can end partial or invalid.
        /// </summary>
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public bool hasPath { get { return moving; } }
        public bool isStopped { get { return stopped; } set { stopped = value; } }

        public Vector3 destination
        {
            get { return hasTarget ? target : nextPosition; }
            set { SetDestination(value); }
        }

        /// <summary>
        /// Always returns true; Unity's SetDestination returns false when no path could be
        /// requested.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasTarget = true;
            moving = true;
            return true;
        }

        // The straight distance left to the destination.
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(nextPosition, target) : 0f; } }

        // Where the agent stands on the (absent) mesh: its transform less the base offset.
        public Vector3 nextPosition
        {
            get { return transform.position - new Vector3(0f, baseOffset, 0f); }
            set { transform.position = value + new Vector3(0f, baseOffset, 0f); }
        }

        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }

        public void ResetPath()
        {
            hasTarget = false;
            moving = false;
            velocity = desiredVelocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            nextPosition = newPosition;
            ResetPath();
            return true;
        }

        static void UpdateAll()
        {
            agents.RemoveAll(a => a.destroyed);
            float dt = Time.deltaTime;
            foreach (NavMeshAgent a in agents.ToArray()) a.Tick(dt);
        }

        void Tick(float dt)
        {
            if (destroyed || go == null || !enabled || !go.activeInHierarchy) return;
            if (!moving || stopped || dt <= 0f)
            {
                if (dt > 0f) velocity = desiredVelocity = Vector3.zero;
                return;
            }
            Vector3 from = nextPosition;
            Vector3 toTarget = target - from;
            float dist = toTarget.magnitude;
            if (dist <= stoppingDistance)
            {
                moving = false;
                velocity = desiredVelocity = Vector3.zero;
                return;
            }
            Vector3 dir = toTarget / dist;
            desiredVelocity = dir * speed;
            // The agent goes at full speed from the first frame in a straight line, and
            // acceleration, autoBraking, radius and areaMask are not used, whereas Unity speeds
            // the agent up by acceleration and follows the mesh.
            Vector3 to = Vector3.MoveTowards(from, target, speed * dt);
            velocity = (to - from) / dt;
            if (updatePosition) nextPosition = to;
            if (updateRotation) TurnToward(new Vector3(dir.x, 0f, dir.z), dt);
            if (Vector3.Distance(to, target) <= stoppingDistance) moving = false;
        }

        void TurnToward(Vector3 flat, float dt)
        {
            if (flat.sqrMagnitude < 1e-8f) return;
            Transform t = transform;
            Quaternion want = Quaternion.LookRotation(flat);
            float angle = Quaternion.Angle(t.rotation, want);
            float step = angularSpeed * dt;
            t.rotation = angle <= step || angle < 1e-3f ? want : Quaternion.Slerp(t.rotation, want, step / angle);
        }

        internal override void OnComponentDestroyed() { agents.Remove(this); }
    }
}
