// Stands in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions): DOMove, DOMoveX/Y, DOLocalMoveY,
// DOScale, DORotate and DOPath, as the game's scripts call them. Each tween's target is its Transform, so it
// stops when that is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode { FastBeyond360 }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.position, x => target.position = x, endValue, duration, Lerp);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, x => target.localScale = x, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // FastBeyond360: the euler angles go straight from the current ones to the end ones, whole turns included.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return new ValueTweener<Vector3>(target, () => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, Lerp);
        }

        // The path starts at the position the transform has when the tween starts and goes through the
        // waypoints on a Catmull-Rom curve at constant speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            CatmullRomPath curve = null;
            return new ValueTweener<float>(target, () => { curve = new CatmullRomPath(target.position, path); return 0f; },
                x => target.position = curve.PointAt(x), 1f, duration, Lerp);
        }

        sealed class CatmullRomPath
        {
            const int SamplesPerSegment = 20;
            readonly Vector3[] points;
            readonly List<float> lengths = new List<float> { 0f };

            internal CatmullRomPath(Vector3 start, Vector3[] waypoints)
            {
                points = new Vector3[waypoints.Length + 1];
                points[0] = start;
                Array.Copy(waypoints, 0, points, 1, waypoints.Length);
                Vector3 previous = start;
                for (int i = 1; i <= (points.Length - 1) * SamplesPerSegment; i++)
                {
                    Vector3 point = PointOnSegments((float)i / SamplesPerSegment);
                    lengths.Add(lengths[i - 1] + (point - previous).magnitude);
                    previous = point;
                }
            }

            // percentage of the path's length (0..1) to a point on it
            internal Vector3 PointAt(float percentage)
            {
                if (points.Length == 1) return points[0];
                float distance = Mathf.Clamp01(percentage) * lengths[lengths.Count - 1];
                int i = 1;
                while (i < lengths.Count - 1 && lengths[i] < distance) i++;
                float span = lengths[i] - lengths[i - 1];
                float within = span > 0 ? (distance - lengths[i - 1]) / span : 0f;
                return PointOnSegments((i - 1 + within) / SamplesPerSegment);
            }

            // s: segment index plus the fraction inside it
            Vector3 PointOnSegments(float s)
            {
                int last = points.Length - 1;
                int segment = Math.Min((int)s, last - 1);
                float t = s - segment;
                Vector3 p0 = points[Math.Max(segment - 1, 0)], p1 = points[segment], p2 = points[segment + 1], p3 = points[Math.Min(segment + 2, last)];
                float t2 = t * t, t3 = t2 * t;
                return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
            }
        }
    }
}
