// Stand-in for the DOTween library (DG.Tweening): the tweens that the scripts start on a Transform,
// advanced by Host with engine time.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();

        private readonly Transform target;
        private readonly System.Action<Vector3> apply;
        private readonly Vector3 from, to;
        private readonly float duration;
        private float elapsed;
        /// <summary>
        /// With no SetEase call the tween is linear in this stub, unlike DOTween, whose default
        /// ease is OutQuad.
        /// </summary>
        private Ease ease;
        private TweenCallback onComplete;
        private bool paused, ended;

        internal Tweener(Transform target, Vector3 from, Vector3 to, float duration, System.Action<Vector3> apply)
        {
            this.target = target;
            this.from = from;
            this.to = to;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tweener SetEase(Ease value) { ease = value; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public void Pause() { paused = true; }
        public void Play() { paused = false; }
        public bool IsPlaying() => !paused && !ended;

        /// <summary>Stops the tween where it is.</summary>
        public void Kill(bool complete)
        {
            // complete is ignored in this stub; DOTween's Kill(true) first sets the end value and
            // calls OnComplete.
            ended = true;
            running.Remove(this);
        }

        /// <summary>One frame of dt seconds; on the last one the end value is set and OnComplete called.</summary>
        internal void Advance(float dt)
        {
            if (target.gameObject.destroyed)
            {
                Kill(false);
                return;
            }
            elapsed += dt;
            float p = elapsed >= duration - 0.0001f ? 1 : elapsed / duration;
            if (ease == Ease.OutBack)
            {
                float s = 1.70158f, q = p - 1;
                p = q * q * ((s + 1) * q + s) + 1;
            }
            apply(from + new Vector3((to.x - from.x) * p, (to.y - from.y) * p, (to.z - from.z) * p));
            if (elapsed >= duration - 0.0001f)
            {
                ended = true;
                running.Remove(this);
                onComplete?.Invoke();
            }
        }

        internal static void AdvanceAll(float dt)
        {
            foreach (Tweener t in running.ToArray())
            {
                if (!t.paused && !t.ended)
                {
                    t.Advance(dt);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            Vector3 p = target.position;
            return new Tweener(target, p, new Vector3(endValue, p.y, p.z), duration, v => target.position = v);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, target.localScale, endValue, duration, v => target.localScale = v);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            Vector3 s = target.localScale;
            return new Tweener(target, s, new Vector3(endValue, s.y, s.z), duration, v => target.localScale = v);
        }
    }
}
