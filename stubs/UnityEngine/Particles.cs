// Stand-in for the game engine's particle systems, written from the calls in src/: no particles
// exist; a system keeps its settings and whether it plays (until its duration passes, unless it loops).
// Collisions are kept plain: while a system plays, each physics step its particles fly along its
// forward and the first collider they meet gets OnParticleCollision, as does the system's object.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        bool paused;
        float startTime;
        float pausedTime;
        bool looping = true;
        float durationValue = 5f;
        Color startColorValue = Color.white;

        // The module is a view on its system: setting a property through a copy changes the system.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public bool loop { get { return system.looping; } set { system.looping = value; } }
            public float duration { get { return system.durationValue; } set { system.durationValue = value; } }
            public Color startColor { get { return system.startColorValue; } set { system.startColorValue = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying
        {
            get
            {
                if (playing && !looping && Time.time - startTime >= durationValue) playing = false;
                return playing;
            }
        }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !isPlaying && !paused; } }

        public float time
        {
            get
            {
                if (paused) return pausedTime;
                if (!isPlaying) return 0f;
                float t = Time.time - startTime;
                return looping && durationValue > 0f ? t % durationValue : t;
            }
            set { startTime = Time.time - value; pausedTime = value; }
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (paused) startTime = Time.time - pausedTime;
            else if (!isPlaying) startTime = Time.time;
            playing = true;
            paused = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Play(false);
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            playing = false;
            paused = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Stop(false);
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            if (isPlaying) { pausedTime = time; paused = true; playing = false; }
            if (withChildren) foreach (ParticleSystem c in Children()) c.Pause(false);
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }

        // Fast-forwards the system by t seconds and leaves it paused there, as the engine does.
        public void Simulate(float t) { Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
        public void Simulate(float t, bool withChildren, bool restart)
        {
            pausedTime = restart ? t : time + t;
            paused = true;
            playing = false;
            if (withChildren) foreach (ParticleSystem c in Children()) c.Simulate(t, false, restart);
        }

        const float Reach = 10f;
        static readonly System.Collections.Generic.List<ParticleSystem> live = new System.Collections.Generic.List<ParticleSystem>();

        public ParticleSystem()
        {
            if (live.Count == 0) EngineRuntime.AfterFixedUpdate += Collide;
            live.Add(this);
        }

        internal override void OnComponentDestroyed() { live.Remove(this); }

        static void Collide()
        {
            foreach (ParticleSystem ps in live.ToArray())
            {
                if (ps.destroyed || ps.gameObject == null || !ps.gameObject.activeInHierarchy || !ps.isPlaying) continue;
                Transform t = ps.transform;
                if (!Physics.Raycast(t.position, t.forward, out RaycastHit hit, Reach)) continue;
                Send(ps.gameObject, hit.collider.gameObject);
                Send(hit.collider.gameObject, ps.gameObject);
            }
        }

        static void Send(GameObject to, GameObject other)
        {
            foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>()) EngineRuntime.CallMessage(mb, "OnParticleCollision", other);
        }

        System.Collections.Generic.IEnumerable<ParticleSystem> Children()
        {
            if (gameObject == null) yield break;
            foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) yield return p;
        }
    }

    // The legacy emitter: only its switch.
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
