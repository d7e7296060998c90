// Stand-in for the Curvy spline kit's CurvySpline (control points added in code, a Catmull-Rom curve through them in the spline's local space), written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    // Every interpolation is drawn as the same Catmull-Rom curve through the control points.
    public enum CurvyInterpolation { CatmullRom, Bezier }
    public enum CurvyOrientation { None, Static }
    public enum CurvyClamping { Clamp, Loop, PingPong }

    /// <summary>
    /// Each control point here is a plain object kept in the spline's list, unlike Curvy, where a
    /// CurvySplineSegment is a component on a child GameObject of the spline.
    /// </summary>
    public class CurvySplineSegment
    {
        public CurvySplineSegment(Vector3 localPosition) { this.localPosition = localPosition; }
        public Vector3 localPosition { get; }
    }

    public class CurvySpline : MonoBehaviour
    {
        const int SamplesPerSegment = 16;

        List<CurvySplineSegment> points = new List<CurvySplineSegment>();
        bool closed;
        // Cumulative length at each sample of the curve, built on demand.
        [NonSerialized] float[] lengths;

        public ReadOnlyCollection<CurvySplineSegment> ControlPoints { get { return points.AsReadOnly(); } }
        public bool Closed { get { return closed; } set { closed = value; lengths = null; } }
        /// <summary>
        /// Pooling and threading are only stored in this stub and nothing here reads them, whereas
        /// Curvy uses them to pool control-point objects and to compute its caches on several
        /// threads.
        /// </summary>
        public bool UsePooling { get; set; }
        public bool UseThreading { get; set; }
        public bool ShowGizmos { get; set; } = true;
        public CurvyInterpolation Interpolation { get; set; }
        /// <summary>
        /// Orientation is only stored here, unlike Curvy, which uses it to compute the spline's up
        /// vectors.
        /// </summary>
        public CurvyOrientation Orientation { get; set; }

        // Positions are local to the spline's transform.
        public CurvySplineSegment[] Add(params Vector3[] localPositions)
        {
            var added = new CurvySplineSegment[localPositions.Length];
            for (int i = 0; i < localPositions.Length; i++)
            {
                added[i] = new CurvySplineSegment(localPositions[i]);
                points.Add(added[i]);
            }
            lengths = null;
            return added;
        }

        public void Refresh() { lengths = null; }

        // Length in local units.
        internal float Length { get { Build(); return lengths[lengths.Length - 1]; } }

        int SegmentCount { get { return points.Count < 2 ? 0 : closed ? points.Count : points.Count - 1; } }

        // Local position at tf in [0,1], tf being the share of the curve's length.
        public Vector3 Interpolate(float tf)
        {
            if (points.Count == 0) return Vector3.zero;
            if (SegmentCount == 0) return points[0].localPosition;
            return Evaluate(ParamAt(tf));
        }

        // Local direction of travel at tf (not normalized).
        internal Vector3 Tangent(float tf)
        {
            if (SegmentCount == 0) return Vector3.zero;
            float p = ParamAt(tf);
            const float h = 0.001f;
            float max = SegmentCount;
            float a = closed ? p - h : Mathf.Max(0f, p - h);
            float b = closed ? p + h : Mathf.Min(max, p + h);
            return Evaluate(b) - Evaluate(a);
        }

        public float GetNearestPointTF(Vector3 localPosition) { return GetNearestPointTF(localPosition, 0, -1); }

        // Segments startSegmentIndex..stopSegmentIndex are searched (-1: up to the last).
        public float GetNearestPointTF(Vector3 localPosition, int startSegmentIndex, int stopSegmentIndex)
        {
            int segs = SegmentCount;
            if (segs == 0) return 0f;
            Build();
            float total = lengths[lengths.Length - 1];
            int first = Mathf.Clamp(startSegmentIndex, 0, segs - 1) * SamplesPerSegment;
            int last = (stopSegmentIndex < 0 ? segs : Mathf.Clamp(stopSegmentIndex + 1, 1, segs)) * SamplesPerSegment;
            float best = float.MaxValue, bestDist = 0f;
            for (int k = first; k < last; k++)
            {
                Vector3 a = Evaluate((float)k / SamplesPerSegment), b = Evaluate((float)(k + 1) / SamplesPerSegment);
                Vector3 ab = b - a;
                float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(localPosition - a, ab) / ab.sqrMagnitude) : 0f;
                float d = (a + ab * t - localPosition).sqrMagnitude;
                if (d < best)
                {
                    best = d;
                    bestDist = lengths[k] + (lengths[k + 1] - lengths[k]) * t;
                }
            }
            return total > 0f ? bestDist / total : 0f;
        }

        void Build()
        {
            if (lengths != null) return;
            int n = SegmentCount * SamplesPerSegment;
            lengths = new float[n + 1];
            Vector3 prev = n > 0 ? Evaluate(0f) : Vector3.zero;
            for (int k = 1; k <= n; k++)
            {
                Vector3 p = Evaluate((float)k / SamplesPerSegment);
                lengths[k] = lengths[k - 1] + (p - prev).magnitude;
                prev = p;
            }
        }

        // Curve parameter (segment index + fraction) at the share tf of the length.
        float ParamAt(float tf)
        {
            Build();
            float total = lengths[lengths.Length - 1];
            tf = closed ? tf - Mathf.Floor(tf) : Mathf.Clamp01(tf);
            if (total <= 0f) return 0f;
            float d = tf * total;
            int lo = 0, hi = lengths.Length - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if (lengths[mid] <= d) lo = mid; else hi = mid;
            }
            float span = lengths[hi] - lengths[lo];
            float f = span > 0f ? (d - lengths[lo]) / span : 0f;
            return (lo + f) / SamplesPerSegment;
        }

        // Catmull-Rom through the control points; param runs from 0 to the segment count.
        Vector3 Evaluate(float param)
        {
            int segs = SegmentCount;
            int i = Mathf.Clamp((int)Mathf.Floor(param), 0, segs - 1);
            float t = Mathf.Clamp01(param - i);
            Vector3 p0 = Point(i - 1), p1 = Point(i), p2 = Point(i + 1), p3 = Point(i + 2);
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        Vector3 Point(int i)
        {
            int n = points.Count;
            i = closed ? ((i % n) + n) % n : Mathf.Clamp(i, 0, n - 1);
            return points[i].localPosition;
        }
    }
}
