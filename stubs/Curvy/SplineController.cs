// Stand-in for the Curvy spline kit's SplineController (moves its object along its spline at Speed, in world units per second, on the engine's frames, and raises OnEndReached), written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using FluffyUnderware.Curvy.Controllers;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineMoveEventArgs
    {
        public CurvySplineMoveEventArgs(SplineController sender, CurvySpline spline)
        {
            Sender = sender;
            Spline = spline;
        }
        public SplineController Sender { get; }
        public CurvySpline Spline { get; }
    }

    public class CurvySplineMoveEvent : UnityEvent<CurvySplineMoveEventArgs> { }
}

namespace FluffyUnderware.Curvy.Controllers
{
    public class SplineController : MonoBehaviour
    {
        // Moved from the engine's AfterUpdate hook, so a subclass's own Update can't hide the movement.
        static readonly List<SplineController> controllers = new List<SplineController>();
        static bool hooked;

        CurvySpline spline;
        float speed;
        float tf;
        int direction = 1;
        bool playing;
        CurvyClamping clamping = CurvyClamping.Clamp;

        public CurvySpline Spline { get { return spline; } set { spline = value; } }
        public float Speed { get { return speed; } set { speed = value; } }
        public CurvyClamping Clamping { get { return clamping; } set { clamping = value; } }
        public CurvySplineMoveEvent OnEndReached { get; } = new CurvySplineMoveEvent();

        // Share (0..1) of the spline's length.
        public float RelativePosition
        {
            get { return tf; }
            set { tf = Mathf.Clamp01(value); }
        }

        // Distance from the spline's start, in world units.
        public float AbsolutePosition
        {
            get { return tf * WorldLength; }
            set { float len = WorldLength; tf = len > 0f ? Mathf.Clamp01(value / len) : 0f; }
        }

        // The kit plays a controller as it is enabled; the scripts then give it a spline and a speed.
        protected virtual void OnEnable() { Play(); }
        protected virtual void OnDisable() { controllers.Remove(this); }

        public void Play()
        {
            playing = true;
            if (!controllers.Contains(this)) controllers.Add(this);
            if (!hooked)
            {
                hooked = true;
                EngineRuntime.AfterUpdate += UpdateAll;
            }
        }

        // Halts where it is; Play goes on from there.
        public void Stop() { playing = false; }

        // Back to the spline's start.
        public void Reset()
        {
            tf = 0f;
            direction = 1;
        }

        float WorldLength
        {
            get
            {
                if (spline == null) return 0f;
                Vector3 s = spline.transform.lossyScale;
                return spline.Length * (Mathf.Abs(s.x) + Mathf.Abs(s.y) + Mathf.Abs(s.z)) / 3f;
            }
        }

        static void UpdateAll()
        {
            controllers.RemoveAll(c => c.destroyed);
            foreach (SplineController c in controllers.ToArray())
                if (!c.destroyed && c.playing && c.isActiveAndEnabled) EngineRuntime.Guard(c.Advance, c);
        }

        void Advance()
        {
            float len = WorldLength;
            if (len <= 0f) return;
            float step = speed * Time.deltaTime / len * direction;
            if (step == 0f) return;
            tf += step;
            bool end = false;
            // A closed spline has no end: a clamped controller goes round it as a looping one does.
            CurvyClamping mode = clamping == CurvyClamping.Clamp && spline.Closed ? CurvyClamping.Loop : clamping;
            switch (mode)
            {
                case CurvyClamping.Loop:
                    if (tf >= 1f || tf < 0f) { tf -= Mathf.Floor(tf); end = true; }
                    break;
                case CurvyClamping.PingPong:
                    if (tf > 1f) { tf = 2f - tf; direction = -direction; end = true; }
                    else if (tf < 0f) { tf = -tf; direction = -direction; end = true; }
                    tf = Mathf.Clamp01(tf);
                    break;
                default:
                    if (tf >= 1f || tf <= 0f) { tf = Mathf.Clamp01(tf); playing = false; end = true; }
                    break;
            }
            Apply(step > 0f);
            if (end) OnEndReached.Invoke(new CurvySplineMoveEventArgs(this, spline));
        }

        // Places the object on the spline, facing the way it moves.
        void Apply(bool forward)
        {
            Transform st = spline.transform;
            transform.position = st.TransformPoint(spline.Interpolate(tf));
            Vector3 dir = st.TransformDirection(spline.Tangent(tf));
            if (!forward) dir = -dir;
            if (dir.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.LookRotation(dir, st.up);
        }
    }
}
