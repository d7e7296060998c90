// Stand-in for the DOTween tweening library's path tween (DOPath) and its PathOptions, written from the calls in src/:
// the path starts at the transform's position, goes through the waypoints (straight or
// Catmull-Rom), optionally back to the start, at constant speed; SetLookAt turns the transform
// towards a point a little further along.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public sealed class PathTweener : Tweener
    {
        readonly Transform tf;
        readonly Vector3[] waypoints;
        readonly PathType pathType;
        readonly PathMode pathMode;
        readonly int resolution;
        internal PathOptions options;
        Vector3[] samples;
        float[] lengths;

        internal PathTweener(Transform tf, Vector3[] waypoints, float duration, PathType pathType, PathMode pathMode, int resolution)
            : base(tf, duration)
        {
            this.tf = tf;
            this.waypoints = waypoints == null ? new Vector3[0] : (Vector3[])waypoints.Clone();
            this.pathType = pathType;
            this.pathMode = pathMode;
            this.resolution = Math.Max(1, resolution);
        }

        internal override void Startup()
        {
            Vector3 start = tf.position;
            var pts = new List<Vector3> { start };
            foreach (Vector3 w in waypoints) pts.Add(isRelative ? start + w : w);
            if (options.isClosedPath && pts.Count > 1) pts.Add(start);

            var list = new List<Vector3>();
            int steps = pathType == PathType.CatmullRom ? resolution : 1;
            for (int i = 0; i < pts.Count - 1; i++)
                for (int j = 0; j < steps; j++) list.Add(Point(pts, i, (float)j / steps));
            list.Add(pts[pts.Count - 1]);
            samples = list.ToArray();
            lengths = new float[samples.Length];
            for (int i = 1; i < samples.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(samples[i - 1], samples[i]);
        }

        Vector3 Point(List<Vector3> pts, int i, float u)
        {
            Vector3 p1 = pts[i], p2 = pts[i + 1];
            if (pathType == PathType.Linear) return Vector3.Lerp(p1, p2, u);
            int n = pts.Count;
            bool closed = options.isClosedPath && n > 2;
            Vector3 p0 = i > 0 ? pts[i - 1] : closed ? pts[n - 2] : p1;
            Vector3 p3 = i + 2 < n ? pts[i + 2] : closed ? pts[1] : p2;
            float u2 = u * u, u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }

        Vector3 At(float t)
        {
            float total = lengths[lengths.Length - 1];
            if (samples.Length == 1 || total <= 0f) return samples[0];
            float d = Math.Max(0f, Math.Min(1f, t)) * total;
            int i = Array.BinarySearch(lengths, d);
            if (i >= 0) return samples[i];
            i = ~i;
            if (i >= samples.Length) return samples[samples.Length - 1];
            float seg = lengths[i] - lengths[i - 1];
            return seg <= 0f ? samples[i] : Vector3.Lerp(samples[i - 1], samples[i], (d - lengths[i - 1]) / seg);
        }

        internal override void Apply(float t)
        {
            Vector3 p = At(t);
            tf.position = p;
            if (!options.hasLookAt || pathMode == PathMode.Ignore) return;
            float ahead = t + options.lookAhead;
            if (options.isClosedPath) ahead -= (float)Math.Floor(ahead);
            Vector3 target = At(ahead);
            // Every path mode except Ignore turns the transform with LookAt and world up here, so
            // TopDown2D and Sidescroller2D get a full 3D turn; the library keeps those two modes'
            // rotation to their 2D plane.
            if ((target - p).sqrMagnitude > 1e-10f) tf.LookAt(target, Vector3.up);
        }

        public PathTweener SetOptions(bool closePath)
        {
            options.isClosedPath = closePath;
            return this;
        }

        public PathTweener SetLookAt(float lookAhead)
        {
            options.hasLookAt = true;
            options.lookAhead = lookAhead;
            return this;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // Settings of a path tween (SetOptions, SetLookAt).
    public struct PathOptions
    {
        public bool isClosedPath;
        public bool hasLookAt;
        public float lookAhead;
    }
}
