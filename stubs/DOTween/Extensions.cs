// Stand-in for DOTween's extension methods (DG.Tweening.ShortcutExtensions, DOTweenModuleSprite,
// DOTweenModuleUI, TweenSettingsExtensions, TweenExtensions; no DOTween here): the shortcuts the
// game calls kill a target's tweens or start a tween of a Transform's scale or local position, a SpriteRenderer's or a
// CanvasGroup's alpha, from the value the target has when the tween starts; the settings set
// loops, delay and the completion callback (easing stays linear).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale,
                p => target.localScale = Vector3.Lerp(from, endValue, p));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return Tween.KillTarget(target, complete);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, duration, () => target.localScale.y, v =>
            {
                Vector3 s = target.localScale;
                s.y = v;
                target.localScale = s;
            }, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, duration, () => target.localPosition.y, v =>
            {
                Vector3 position = target.localPosition;
                position.y = v;
                target.localPosition = position;
            }, endValue);
        }

        // Moves through the waypoints in straight lines from where the target is, an equal share
        // of the time for each segment; with no waypoints it only takes its time.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType, PathMode pathMode, int resolution)
        {
            List<Vector3> points = new List<Vector3>();
            return new Tweener(target, duration, () =>
            {
                points.Add(target.localPosition);
                points.AddRange(path ?? new Vector3[0]);
            }, p =>
            {
                if (points.Count < 2) return;
                float f = p * (points.Count - 1);
                int i = Math.Min((int)f, points.Count - 2);
                target.localPosition = Vector3.Lerp(points[i], points[i + 1], f - i);
            });
        }

        internal static Tweener FloatTween(UnityEngine.Object target, float duration, Func<float> get,
            Action<float> set, float endValue)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = get(), p => set(from + (endValue - from) * p));
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, duration, () => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.FloatTween(target, duration, () => target.alpha,
                v => target.alpha = v, endValue);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Back to the start values and playing again from the beginning (a killed tween stays dead).
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t.Replay(includeDelay);
        }
    }
}
