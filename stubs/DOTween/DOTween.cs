// Stand-in for DOTween (DG.Tweening): transform tweens and linear path tweens run over game time by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only Linear and OutQuad eases exist here, while DOTween offers many more.
    /// </summary>
    public enum Ease { Linear, OutQuad }
    public enum PathType { Linear }
    public enum PathMode { TopDown2D }
    public delegate void TweenCallback();

    public class Tween
    {
        public object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, initialized;
        internal Action init;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public void Pause() { playing = false; }
        /// <summary>
        /// Kill takes no complete flag here, unlike DOTween's Kill(bool complete = false), so
        /// killing never runs OnComplete.
        /// </summary>
        public void Kill() { DOTween.tweens.Remove(this); }
        public void ForceInit() { if (!initialized) { initialized = true; init?.Invoke(); } }

        // Advances the tween; returns false once it has completed or its target is gone.
        internal bool Step(float deltaTime)
        {
            if (target as UnityEngine.Object == null) return false;
            if (!playing) return true;
            ForceInit();
            elapsed = Math.Min(elapsed + deltaTime, duration);
            float t = duration <= 0f ? 1f : elapsed / duration;
            apply(ease == Ease.Linear ? t : -t * (t - 2f));
            if (elapsed < duration) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Tweener : Tween
    {
        internal List<Vector3> pathPoints;

        // The point at a fraction of the path's length (constant speed), as DOTween's PathGetPoint.
        public Vector3 PathGetPoint(float pathPercentage)
        {
            if (!initialized || pathPoints == null) return Vector3.zero;
            float total = 0f;
            for (int i = 1; i < pathPoints.Count; i++) total += Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
            float distance = Mathf.Clamp01(pathPercentage) * total;
            for (int i = 1; i < pathPoints.Count; i++)
            {
                float length = Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
                if (distance <= length && length > 0f) return Vector3.Lerp(pathPoints[i - 1], pathPoints[i], distance / length);
                distance -= length;
            }
            return pathPoints[pathPoints.Count - 1];
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static Tweener Add(UnityEngine.Object target, float duration, Action init, Action<float> apply)
        {
            if (runner == null)
            {
                var holder = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                runner = holder.AddComponent<DOTweenComponent>();
            }
            var tween = new Tweener { target = target, duration = duration, init = init, apply = apply };
            tweens.Add(tween);
            return tween;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (var tween in DOTween.tweens.ToArray())
                if (!tween.Step(Time.deltaTime)) DOTween.tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Add(target, duration, () => start = target.localPosition, t =>
            {
                Vector3 v = Vector3.LerpUnclamped(start, endValue, t);
                target.localPosition = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0f;
            return DOTween.Add(target, duration, () => start = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                float y = Mathf.LerpUnclamped(start, endValue, t);
                target.localPosition = new Vector3(p.x, snapping ? Mathf.Round(y) : y, p.z);
            });
        }

        // As in DOTween, the target's current local position starts the path unless it already is the first waypoint.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.TopDown2D, int resolution = 10, Color? gizmoColor = null)
        {
            Tweener tween = null;
            // The resolution and gizmoColor arguments are ignored here. In DOTween they only
            // matter for curved paths and editor gizmos, so a linear path moves the same.
            tween = DOTween.Add(target, duration, () =>
            {
                tween.pathPoints = new List<Vector3>(path);
                if (path.Length == 0 || path[0] != target.localPosition) tween.pathPoints.Insert(0, target.localPosition);
            }, t => target.localPosition = tween.PathGetPoint(t));
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
