// Stand-in for DOTween: a small working tween library with only the members that the scripts call.
// Tweens move by Time.deltaTime once a frame, after every Update, so timeScale 0 holds them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public enum Ease { Linear, InSine, OutSine, InOutSine }
    public enum LoopType { Yoyo }

    public class Tween {
        float duration, elapsed;
        int loops = 1;
        bool yoyo;
        /// <summary>
        /// Tweens with no SetEase move linearly here, unlike DOTween, whose default ease is
        /// OutQuad.
        /// </summary>
        Ease ease = Ease.Linear;
        Action complete;
        Func<Action<float>> begin;
        Action<float> apply;

        // begin reads the start value when the tween starts and gives back the setter for a
        // progress from 0 to 1.
        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            TweenManager.tweens.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetDelay(float delay) { elapsed = -delay; return this; }
        public Tween OnComplete(Action action) { complete = action; return this; }

        // loops -1 never ends; Yoyo plays every second loop backwards.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            yoyo = loopType == LoopType.Yoyo;
            return this;
        }

        // Returns true once the tween has ended.
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < 0)
            {
                return false;
            }
            if (apply == null)
            {
                apply = begin();
            }
            bool done = loops >= 0 && elapsed >= duration * loops;
            float t = (done ? duration * loops : elapsed) / duration;
            int loop = (int)t;
            float p = t - loop;
            if (loop > 0 && p == 0)
            {
                loop--;
                p = 1;
            }
            if (yoyo && loop % 2 == 1)
            {
                p = 1 - p;
            }
            apply(Curve(p));
            if (done && complete != null)
            {
                complete();
            }
            return done;
        }

        float Curve(float p)
        {
            switch (ease)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(p * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
                case Ease.InOutSine: return (1 - (float)Math.Cos(p * Math.PI)) / 2;
                default: return p;
            }
        }
    }

    /// <summary>
    /// KillAll ignores its argument here, whereas DOTween completes the tweens before killing them
    /// when complete is true.
    /// </summary>
    public static class DOTween {
        // Drops every tween without completing it.
        public static void KillAll(bool complete) { TweenManager.tweens.Clear(); }
    }

    public static class ShortcutExtensions {
        public static Tween DOColor(this Camera target, Color endValue, float duration)
        {
            return To(() => target.backgroundColor, c => target.backgroundColor = c, endValue, duration);
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            return To(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return To(() => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(() => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        static Tween To(Func<float> get, Action<float> set, float end, float duration)
        {
            return new Tween(duration, () =>
            {
                float start = get();
                return p => set(start * (1 - p) + end * p);
            });
        }

        static Tween To(Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return new Tween(duration, () =>
            {
                Color s = get();
                return p => set(new Color(s.r * (1 - p) + end.r * p, s.g * (1 - p) + end.g * p, s.b * (1 - p) + end.b * p, s.a * (1 - p) + end.a * p));
            });
        }
    }
}

namespace DG.Tweening.Core {
    internal static class TweenManager {
        internal static List<Tween> tweens = new List<Tween>();

        // Called by the frame loop; a callback may start tweens, which move from the next frame.
        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.Step(deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}

namespace DG.Tweening.Plugins.Options {
    // PlatformLogiv imports this namespace and uses nothing in it.
    class Imported { }
}
