// Stand-in for the DOTween plug-in (DG.Tweening): tweens that capture their start value when their
// delay ends, move frame by frame in scaled time and end on the exact end value.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// This stub knows only three eases, where DOTween offers many more, such as InOutSine or
    /// OutBounce.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutElastic }
    public enum LoopType { Restart, Yoyo }
    public enum ScrambleMode { None, All, Numerals }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Func<Action<float>> begin;
        Action<float> apply;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal object id;
        internal Action onStart, onComplete;

        /// <summary>Returns false once the tween has ended.</summary>
        internal bool Step(float dt)
        {
            if (!target) return false;
            elapsed += dt;
            if (elapsed < delay) return true;
            if (apply == null)
            {
                apply = begin();
                onStart?.Invoke();
            }
            float t = elapsed - delay;
            if (loops >= 0 && t >= duration * loops)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
                return false;
            }
            int loop = duration > 0 ? (int)(t / duration) : 0;
            float p = duration > 0 ? t / duration - loop : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            apply(Eased(p));
            return true;
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutQuad: return p * (2 - p);
                default: return p <= 0 ? 0 : (float)(Math.Pow(2, -10 * p) * Math.Sin((p - 0.075) * 2 * Math.PI / 0.3) + 1);
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnStart<T>(this T t, Action action) where T : Tween { t.onStart = action; return t; }
        /// <summary>A second call replaces the first.</summary>
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        /// <summary>Kills the tweens with that id or target, without completing them.</summary>
        public static int Kill(object targetOrId)
        {
            // DOTween's Kill also takes a complete argument, false by default; this stub lacks it,
            // so a killed tween here never jumps to its end value or runs OnComplete.
            return tweens.RemoveAll(t => Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId));
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!tweens.Contains(t) || t.Step(dt)) continue;
                tweens.Remove(t);
                if (t.target) t.onComplete?.Invoke();
            }
        }

        internal static float Lerp(float a, float b, float p) { return p >= 1 ? b : a + (b - a) * p; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup cg, float endValue, float duration)
        {
            return DOTween.To(cg, duration, () => { float s = cg.alpha; return p => cg.alpha = DOTween.Lerp(s, endValue, p); });
        }

        public static Tweener DOFade(this AudioSource a, float endValue, float duration)
        {
            return DOTween.To(a, duration, () => { float s = a.volume; return p => a.volume = DOTween.Lerp(s, endValue, p); });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, duration, () => { Vector3 s = t.localScale; return p => t.localScale = Vector3.Lerp(s, endValue, p); });
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                float s = t.position.y;
                return p => { Vector3 v = t.position; v.y = DOTween.Lerp(s, endValue, p); t.position = v; };
            });
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, duration, () =>
            {
                Vector3 s = t.eulerAngles;
                Vector3 turn = new Vector3(Mathf.DeltaAngle(s.x, endValue.x), Mathf.DeltaAngle(s.y, endValue.y), Mathf.DeltaAngle(s.z, endValue.z));
                return p => t.eulerAngles = p >= 1 ? endValue : s + turn * p;
            });
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return DOTween.To(image, duration, () => { Color s = image.color; return p => image.color = Color.Lerp(s, endValue, p); });
        }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return DOTween.To(image, duration, () => { float s = image.fillAmount; return p => image.fillAmount = DOTween.Lerp(s, endValue, p); });
        }

        /// <summary>Types the new text in over the old one.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored here; DOTween with a
            // scramble mode fills the untyped part with random characters, while this stub always
            // shows the rest of the old text.
            return DOTween.To(text, duration, () =>
            {
                string s = text.text;
                return p =>
                {
                    int n = p >= 1 ? endValue.Length : (int)(endValue.Length * p);
                    text.text = p >= 1 ? endValue : endValue.Substring(0, n) + (s.Length > n ? s.Substring(n) : "");
                };
            });
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct StringOptions { }
}
