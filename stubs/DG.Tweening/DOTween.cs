// Stand-in for DG.Tweening (DOTween): each DOxxx shortcut moves its target's value from where it
// is when the tween starts (at the next frame, as in DOTween) to the end value over its duration,
// eased out, in the engine's scaled time; punch tweens shake around the start and come back to it;
// DOKill stops the tweens on a target. A tween whose target is gone is dropped, as in safe mode.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Func<Action<float>> start;
        internal Action<float> apply;
        internal bool punch;

        internal bool Step(float k)
        {
            try
            {
                if (apply == null) apply = start();
                apply(k);
                return true;
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// This Tweener adds nothing to Tween, whereas DOTween's Tweener has members such as
    /// ChangeEndValue and ChangeStartValue that this stub lacks.
    /// </summary>
    public class Tweener : Tween { }

    internal static class TweenManager
    {
        static List<Tween> tweens = new List<Tween>();

        internal static void Reset()
        {
            tweens = new List<Tween>();
            Engine.OnFrame(Update);
        }

        internal static Tweener Add(object target, float duration, Func<Action<float>> start, bool punch = false)
        {
            Tweener t = new Tweener { target = target, duration = duration, start = start, punch = punch };
            tweens.Add(t);
            return t;
        }

        internal static int Kill(object target, bool complete)
        {
            List<Tween> killed = tweens.FindAll(t => ReferenceEquals(t.target, target));
            tweens.RemoveAll(t => ReferenceEquals(t.target, target));
            if (complete) foreach (Tween t in killed) t.Step(1f);
            return killed.Count;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && o == null) { tweens.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1f : Math.Min(1f, t.elapsed / t.duration);
                if (!t.Step(t.punch || k >= 1f ? k : 1f - (1f - k) * (1f - k)) || k >= 1f) tweens.Remove(t);
            }
        }

        internal static float Punch(float k, int vibrato, float elasticity) =>
            k >= 1f ? 0f : (float)Math.Sin(k * Math.Max(1, vibrato) * Math.PI) * (1f - k) * (0.5f + 0.5f * Mathf.Clamp(elasticity, 0f, 1f));

        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        internal static Color Lerp(Color a, Color b, float k) =>
            new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k));
        internal static float AngleZ(Quaternion q) => (float)(2 * Math.Atan2(q.z, q.w) * 180 / Math.PI);
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                Vector2 start = t.anchoredPosition;
                return k => t.anchoredPosition = TweenManager.Lerp(start, end, k);
            });
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = t.anchoredPosition.x;
                return k => t.anchoredPosition = new Vector2(TweenManager.Lerp(start, end, k), t.anchoredPosition.y);
            });
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = t.anchoredPosition.y;
                return k => t.anchoredPosition = new Vector2(t.anchoredPosition.x, TweenManager.Lerp(start, end, k));
            });
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                Vector2 start = t.sizeDelta;
                return k => t.sizeDelta = TweenManager.Lerp(start, end, k);
            });

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                Vector3 start = t.position;
                return k => t.position = TweenManager.Lerp(start, end, k);
            });
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                Vector3 start = t.localPosition;
                return k => t.localPosition = TweenManager.Lerp(start, end, k);
            });
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = t.localPosition.x;
                return k => t.localPosition = new Vector3(TweenManager.Lerp(start, end, k), t.localPosition.y, t.localPosition.z);
            });
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = t.localPosition.y;
                return k => t.localPosition = new Vector3(t.localPosition.x, TweenManager.Lerp(start, end, k), t.localPosition.z);
            });
        /// <summary>
        /// DOTween's DOLocalRotate tweens all three Euler angles of end; this stub uses only end.z
        /// and writes a pure z rotation. Its start angle comes from AngleZ, which reads only the
        /// quaternion's z and w, so any x or y rotation on the transform is dropped on the first
        /// step.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = TweenManager.AngleZ(t.localRotation);
                return k => t.localRotation = Quaternion.Euler(new Vector3(0, 0, TweenManager.Lerp(start, end.z, k)));
            });
        public static Tweener DOScale(this Transform t, float end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                Vector3 start = t.localScale;
                return k => t.localScale = TweenManager.Lerp(start, new Vector3(end, end, end), k);
            });
        public static Tweener DOScaleX(this Transform t, float end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = t.localScale.x;
                return k => t.localScale = new Vector3(TweenManager.Lerp(start, end, k), t.localScale.y, t.localScale.z);
            });
        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = t.localScale.y;
                return k => t.localScale = new Vector3(t.localScale.x, TweenManager.Lerp(start, end, k), t.localScale.z);
            });
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            TweenManager.Add(t, duration, () =>
            {
                Vector3 start = t.localPosition;
                return k => t.localPosition = start + punch * TweenManager.Punch(k, vibrato, elasticity);
            }, true);
        /// <summary>
        /// Only punch.z is used, so the shake turns about z alone and any x or y rotation is lost,
        /// while DOTween's DOPunchRotation punches all three axes.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            TweenManager.Add(t, duration, () =>
            {
                float start = TweenManager.AngleZ(t.localRotation);
                return k => t.localRotation = Quaternion.Euler(new Vector3(0, 0, start + punch.z * TweenManager.Punch(k, vibrato, elasticity)));
            }, true);
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            TweenManager.Add(t, duration, () =>
            {
                Vector3 start = t.localScale;
                return k => t.localScale = start + punch * TweenManager.Punch(k, vibrato, elasticity);
            }, true);

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            TweenManager.Add(g, duration, () =>
            {
                float start = g.color.a;
                return k => g.color = new Color(g.color.r, g.color.g, g.color.b, TweenManager.Lerp(start, end, k));
            });
        public static Tweener DOFade(this SpriteRenderer s, float end, float duration) =>
            TweenManager.Add(s, duration, () =>
            {
                float start = s.color.a;
                return k => s.color = new Color(s.color.r, s.color.g, s.color.b, TweenManager.Lerp(start, end, k));
            });
        public static Tweener DOFade(this CanvasGroup c, float end, float duration) =>
            TweenManager.Add(c, duration, () =>
            {
                float start = c.alpha;
                return k => c.alpha = TweenManager.Lerp(start, end, k);
            });
        public static Tweener DOColor(this Graphic g, Color end, float duration) =>
            TweenManager.Add(g, duration, () =>
            {
                Color start = g.color;
                return k => g.color = TweenManager.Lerp(start, end, k);
            });
        public static Tweener DOColor(this SpriteRenderer s, Color end, float duration) =>
            TweenManager.Add(s, duration, () =>
            {
                Color start = s.color;
                return k => s.color = TweenManager.Lerp(start, end, k);
            });
    }
}
