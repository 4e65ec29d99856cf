// Stand-in for DOTween (DG.Tweening, with its driver behaviour in DG.Tweening.Core): not the project's code.
// Tweens advance with the stand-in's frames; a tween reads its start value when it starts.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four eases exist here, while DOTween's Ease has many more, so any other ease name fails
    /// to compile against this stub.
    /// </summary>
    public enum Ease { Linear, InCirc, OutCirc, OutQuad }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float mDelay, mElapsed;
        internal bool mKilled, mCompleted;
        internal Ease mEase = Ease.OutQuad;
        internal abstract float Duration { get; }
        internal abstract void Apply(float _time);

        /// <summary>
        /// Unlike DOTween's Kill, this takes no complete argument, so a killed tween never jumps to
        /// its end value; it just stops where it is.
        /// </summary>
        public void Kill() { mKilled = true; }

        /// <summary>Plays the tween at a time since it was placed; true once complete.</summary>
        internal bool PlayAt(float _time)
        {
            float _t = _time - mDelay;
            if (mKilled || mCompleted || _t < 0) return mCompleted;
            Apply(Math.Min(_t, Duration));
            if (_t < Duration) return false;
            mCompleted = true;
            onComplete?.Invoke();
            return true;
        }

        internal float Eased(float _f)
        {
            switch (mEase)
            {
                case Ease.Linear: return _f;
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - _f * _f);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (_f - 1) * (_f - 1));
                default: return _f * (2 - _f);
            }
        }
    }

    public class Tweener : Tween
    {
        internal float mDuration;
        internal Action mBegin;
        internal Action<float> mSet;
        bool mBegun;
        internal override float Duration { get { return mDuration; } }

        internal override void Apply(float _time)
        {
            if (!mBegun) mBegin();
            mBegun = true;
            mSet(Eased(mDuration <= 0 ? 1 : _time / mDuration));
        }

        internal static Tweener To<T>(Func<T> _get, Action<T> _set, T _end, float _duration, Func<T, T, float, T> _lerp)
        {
            T _start = default;
            var _tween = new Tweener { mDuration = _duration };
            _tween.mBegin = () => _start = _get();
            _tween.mSet = _f => _set(_lerp(_start, _end, _f));
            DOTween.Add(_tween);
            return _tween;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float mAt, Tween mTween, TweenCallback mCallBack)> mItems = new List<(float, Tween, TweenCallback)>();
        readonly HashSet<int> mCalled = new HashSet<int>();
        float mDuration;
        internal override float Duration { get { return mDuration; } }

        public Sequence Append(Tween t) { return Insert(mDuration, t); }
        public Sequence AppendInterval(float interval) { mDuration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(mDuration, callback); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.sTweens.Remove(t);
            mItems.Add((atPosition, t, null));
            mDuration = Math.Max(mDuration, atPosition + t.mDelay + t.Duration);
            return this;
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            mItems.Add((atPosition, null, callback));
            mDuration = Math.Max(mDuration, atPosition);
            return this;
        }

        internal override void Apply(float _time)
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                var (_at, _tween, _callBack) = mItems[i];
                if (_time < _at) continue;
                if (_tween != null) _tween.PlayAt(_time - _at);
                else if (mCalled.Add(i)) _callBack?.Invoke();
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> sTweens = new List<Tween>();
        static DOTweenComponent sDriver;

        internal static void Add(Tween _tween)
        {
            if (sDriver == null)
            {
                var _go = new GameObject("[DOTween]");
                sDriver = _go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(_go);
            }
            sTweens.Add(_tween);
        }

        public static Sequence Sequence()
        {
            var _seq = new Sequence { mEase = Ease.Linear };
            Add(_seq);
            return _seq;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.mEase = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.mDelay = delay; return t; }
    }

    public static class ShortcutExtensions
    {
        static float Angle(float _from, float _to, float _f)
        {
            float _delta = ((_to - _from) % 360 + 540) % 360 - 180;
            return _from + _delta * _f;
        }
        static Vector3 Rotate(Vector3 a, Vector3 b, float f) { return new Vector3(Angle(a.x, b.x, f), Angle(a.y, b.y, f), Angle(a.z, b.z, f)); }
        static float Lerp(float a, float b, float f) { return a + (b - a) * f; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(() => target.position, _v => target.position = _v, endValue, duration, Vector3.Lerp);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Tweener.To(() => target.position.y, _v => { var _p = target.position; _p.y = _v; target.position = _p; }, endValue, duration, Lerp);
        }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(() => target.localPosition, _v => target.localPosition = _v, endValue, duration, Vector3.Lerp);
        }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Tweener.To(() => target.localPosition.x, _v => { var _p = target.localPosition; _p.x = _v; target.localPosition = _p; }, endValue, duration, Lerp);
        }
        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return Tweener.To(() => target.localPosition.z, _v => { var _p = target.localPosition; _p.z = _v; target.localPosition = _p; }, endValue, duration, Lerp);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(() => target.eulerAngles, _v => target.eulerAngles = _v, endValue, duration, Rotate);
        }
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.To(() => target.localEulerAngles, _v => target.localEulerAngles = _v, endValue, duration, Rotate);
        }
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Tweener.To(() => target.GetColor("_Color"), _v => target.SetColor("_Color", _v), endValue, duration, Color.Lerp);
        }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweener.To(() => target.fillAmount, _v => target.fillAmount = _v, endValue, duration, Lerp);
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The driver: advances every playing tween once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            foreach (var _tween in DOTween.sTweens.ToArray())
            {
                _tween.mElapsed += Time.deltaTime;
                if (_tween.mKilled || _tween.PlayAt(_tween.mElapsed)) DOTween.sTweens.Remove(_tween);
            }
        }
    }
}
