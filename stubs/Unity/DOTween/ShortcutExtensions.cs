// Stand-in for DOTween's DG.Tweening.ShortcutExtensions and TweenSettingsExtensions (DOTween stand-in, not the real package).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Turns the local angles to endValue over duration seconds.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = target.localEulerAngles;
            Vector3 change = endValue - start;
            if (mode == RotateMode.Fast)
            {
                change = new Vector3(ShortestTurn(change.x), ShortestTurn(change.y), ShortestTurn(change.z));
            }
            // Always linear here, unlike DOTween, whose tweens ease with OutQuad unless its
            // default ease is changed.
            Tweener tweener = new Tweener(target, duration, share =>
            {
                target.localEulerAngles = share >= 1f
                    ? endValue
                    : new Vector3(start.x + change.x * share, start.y + change.y * share, start.z + change.z * share);
            });
            TweenManager.Add(tweener);
            return tweener;
        }

        /// <summary>Changes the material's colour to endValue over duration seconds.</summary>
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color start = target.color;
            Tweener tweener = new Tweener(target, duration, share =>
            {
                target.color = share >= 1f
                    ? endValue
                    : new Color(start.r + (endValue.r - start.r) * share, start.g + (endValue.g - start.g) * share,
                        start.b + (endValue.b - start.b) * share, start.a + (endValue.a - start.a) * share);
            });
            TweenManager.Add(tweener);
            return tweener;
        }

        /// <summary>Stops the target's running tweens where they are, without calling OnComplete.</summary>
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill also takes a complete flag; this stub has none, so killed tweens
            // always stop where they are.
            return TweenManager.Kill(target);
        }

        /// <summary>Stops the material's running tweens where they are, without calling OnComplete.</summary>
        public static int DOKill(this Material target)
        {
            return TweenManager.Kill(target);
        }

        private static float ShortestTurn(float degrees)
        {
            degrees %= 360f;
            if (degrees > 180f)
            {
                degrees -= 360f;
            }
            else if (degrees < -180f)
            {
                degrees += 360f;
            }
            return degrees;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>Calls action when the tween has reached its end value.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
