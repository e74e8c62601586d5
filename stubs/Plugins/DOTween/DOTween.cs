// Stand-in for DOTween: tweens and sequences that play on game time, ticked by the stand-in frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear = 1, InQuad = 5, OutQuad = 6 }

    public abstract class Tween
    {
        const float _epsilon = 1e-5f;
        internal float _duration, _elapsed;
        internal bool _nested;

        /// <summary>Sets the state at t seconds from the start; false when the tween has to die (its target is gone).</summary>
        internal abstract bool _Goto(float t);

        internal static bool _Reached(float t, float at) { return t >= at - _epsilon; }

        // One frame of a tween that plays on its own; true when it is over: at its end, or killed with its target.
        internal bool _Tick(float dt)
        {
            _elapsed += dt;
            return !_Goto(_elapsed) || _Reached(_elapsed, _duration);
        }
    }

    public class Tweener : Tween
    {
        readonly (UnityEngine.Object target, Action start, Action<float> set) _how;
        internal Ease _ease = Ease.OutQuad;
        bool _started;

        internal Tweener(UnityEngine.Object target, float duration, Action start, Action<float> set)
        {
            _how = (target, start, set);
            _duration = duration;
        }

        internal override bool _Goto(float t)
        {
            if (_how.target == null)
                return false;
            if (!_started)
            {
                // The start value is read when the tween starts, as DOTween does.
                _started = true;
                _how.start();
            }
            float f = _duration <= 0 || _Reached(t, _duration) ? 1f : Mathf.Clamp01(t / _duration);
            _how.set(_ease == Ease.InQuad ? f * f : _ease == Ease.OutQuad ? f * (2 - f) : f);
            return true;
        }
    }

    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            internal float at;
            internal Tween tween;
            internal TweenCallback callback;
            internal bool done;
        }
        // Tweens and callbacks by position; at one position in the order they were added.
        readonly List<Item> _items = new List<Item>();

        internal void _Insert(float at, Tween tween, TweenCallback callback)
        {
            int i = _items.Count;
            while (i > 0 && _items[i - 1].at > at)
                i--;
            _items.Insert(i, new Item { at = at, tween = tween, callback = callback });
            if (tween != null)
                tween._nested = true;
            _duration = Math.Max(_duration, at + (tween == null ? 0 : tween._duration));
        }

        internal override bool _Goto(float t)
        {
            for (int i = 0; i < _items.Count && _Reached(t, _items[i].at); i++)
            {
                var item = _items[i];
                if (item.done)
                    continue;
                item.done = item.tween == null || _Reached(t - item.at, item.tween._duration);
                if (item.tween != null && !item.tween._Goto(t - item.at))
                    return false;
                if (item.callback != null)
                    try
                    {
                        item.callback();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
            }
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _playing = new List<Tween>();

        static DOTween()
        {
            // Tweens advance after LateUpdate in this stub, while DOTween's default update type
            // runs them during Update.
            StandInLoop.onAfterLateUpdate += _Update;
            StandInLoop.onReset += _playing.Clear;
        }

        public static Sequence Sequence() { return _Play(new Sequence()); }

        // Every tween plays from its creation (DOTween's autoPlay) unless it is put in a sequence.
        internal static T _Play<T>(T t) where T : Tween
        {
            _playing.Add(t);
            return t;
        }

        static void _Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in _playing.ToArray())
                if (t._nested || t._Tick(dt))
                    _playing.Remove(t);
        }

        internal static Tweener _To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            return _Play(new Tweener(target, duration, () => start = get(), f => set(lerp(start, end, f))));
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 _Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween._To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, _Lerp);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween._To(target, () => target.localRotation, v => target.localRotation = v, Quaternion.Euler(endValue), duration, Quaternion.Lerp);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween._To(target, () => target.rotation, v => target.rotation = v, Quaternion.Euler(endValue), duration, Quaternion.Lerp);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween._To(target, () => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration, _Lerp);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween._To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, (a, b, f) => a + (b - a) * f);
        }
        /// <summary>The end text replaces the start text from its first character on.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return DOTween._To(target, () => target.text ?? "", v => target.text = v, endValue ?? "", duration, (a, b, f) =>
            {
                int n = (int)(b.Length * f);
                return f >= 1 ? b : b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s._Insert(s._duration, t, null);
            return s;
        }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s._Insert(s._duration, null, callback);
            return s;
        }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s._Insert(atPosition, null, callback);
            return s;
        }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            // A Sequence's ease is ignored in this stub, whereas in DOTween SetEase on a sequence
            // eases its whole timeline.
            if (t is Tweener tweener)
                tweener._ease = ease;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play on their own; Play only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }
    }
}
