// Stand-in for DOTween's core (DG.Tweening.Tween/Tweener, TweenCallback and the Ease, LoopType,
// PathType, PathMode values the game passes; no DOTween here). Every playing tween is advanced once
// a frame on UnityEngine.Engine.OnFrame: delay, then duration per loop (Restart or Yoyo), then
// OnComplete. Easing is linear. A tween whose target was destroyed stops without completing, a
// finished tween is killed (auto-kill), so is one whose update or callback throws (the exception is
// logged), and Engine.Reset clears them all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { InQuad, OutBack, InOutExpo }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear }

    public enum PathMode { Full3D }

    public abstract class Tween
    {
        static readonly List<Tween> playing = new List<Tween>();

        static Tween()
        {
            Engine.OnFrame += StepAll;
            Engine.OnReset += playing.Clear;
        }

        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool autoKill = true, killed, started;
        Action begin;         // reads the start value when the delay is over
        Action<float> apply;  // sets the value at a position 0..1 of one loop

        internal Tween(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            playing.Add(this);
        }

        static void StepAll()
        {
            foreach (Tween t in playing.ToArray())
            {
                if (!playing.Contains(t)) continue;
                if (!Engine.RunCallback(() => t.Step(Time.deltaTime))) t.Kill();
            }
        }

        void Step(float dt)
        {
            if (target == null)
            {
                Kill();
                return;
            }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                begin();
            }
            float run = elapsed - delay;
            if (duration <= 0f || run >= duration * loops - 1e-4f)
            {
                playing.Remove(this);
                killed = autoKill;
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                if (onComplete != null) onComplete();
                return;
            }
            int cycle = (int)(run / duration);
            float p = run / duration - cycle;
            apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1f - p : p);
        }

        internal void Replay(bool includeDelay)
        {
            if (killed) return;
            if (started) apply(0f);
            elapsed = includeDelay ? 0f : delay;
            if (!playing.Contains(this)) playing.Add(this);
        }

        // Kills every tween of the target; with complete, each first jumps to its end and calls back.
        internal static int KillTarget(UnityEngine.Object target, bool complete)
        {
            List<Tween> found = playing.FindAll(t => ReferenceEquals(t.target, target));
            foreach (Tween t in found)
            {
                t.Kill();
                if (!complete) continue;
                if (!t.started) t.begin();
                t.apply(t.loopType == LoopType.Yoyo && t.loops % 2 == 0 ? 0f : 1f);
                if (t.onComplete != null) Engine.RunCallback(() => t.onComplete());
            }
            return found.Count;
        }

        internal void Kill()
        {
            playing.Remove(this);
            killed = true;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
            : base(target, duration, begin, apply) { }
    }
}
