// Stand-in for Xamarin.Android's Android.Animation: animators keep their values and durations;
// nothing is drawn, so a started animation takes its end values at once (one update) and tells of
// its end after its duration, on the main queue.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.OS;
using Android.Runtime;

namespace Android.Animation
{
    public partial interface ITimeInterpolator : IJavaObject
    {
        float GetInterpolation(float input);
    }

    public partial interface IAnimatorListener : IJavaObject
    {
        void OnAnimationStart(Animator animation);

        void OnAnimationEnd(Animator animation);

        void OnAnimationCancel(Animator animation);

        void OnAnimationRepeat(Animator animation);
    }

    public abstract partial class Animator : Java.Lang.Object
    {
        static readonly Handler MainHandler = new Handler(Looper.MainLooper);
        readonly List<IAnimatorListener> _listeners = new List<IAnimatorListener>();
        Action _end;

        public virtual long Duration { get; set; } = 300;

        public virtual long StartDelay { get; set; }

        public ITimeInterpolator Interpolator { get; private set; }

        public bool IsRunning { get; private set; }

        public event EventHandler AnimationStart;

        public event EventHandler AnimationEnd;

        public event EventHandler AnimationCancel;

        /// <summary>
        /// Any duration is accepted here, whereas Android throws IllegalArgumentException for a
        /// negative one.
        /// </summary>
        public virtual Animator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public virtual void SetInterpolator(ITimeInterpolator value) => Interpolator = value;

        public void AddListener(IAnimatorListener listener) => _listeners.Add(listener);

        public void RemoveAllListeners() => _listeners.Clear();

        internal virtual long TotalDuration => StartDelay + Duration;

        public virtual void Start()
        {
            Cancel();
            IsRunning = true;
            foreach (var listener in _listeners.ToArray())
            {
                listener.OnAnimationStart(this);
            }

            AnimationStart?.Invoke(this, EventArgs.Empty);
            ApplyEnd();
            _end = Finish;
            MainHandler.PostDelayed(_end, TotalDuration);
        }

        /// <summary>
        /// Takes the animation's end values.
        /// </summary>
        internal abstract void ApplyEnd();

        /// <summary>
        /// A stopped animator does nothing here, whereas Android's end() on an unstarted animator
        /// starts it, applies its end values and notifies start and end listeners.
        /// </summary>
        public virtual void End()
        {
            if (IsRunning)
            {
                MainHandler.RemoveCallbacks(_end);
                Finish();
            }
        }

        public virtual void Cancel()
        {
            if (IsRunning)
            {
                foreach (var listener in _listeners.ToArray())
                {
                    listener.OnAnimationCancel(this);
                }

                AnimationCancel?.Invoke(this, EventArgs.Empty);
                End();
            }
        }

        void Finish()
        {
            IsRunning = false;
            foreach (var listener in _listeners.ToArray())
            {
                listener.OnAnimationEnd(this);
            }

            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ValueAnimator : Animator
    {
        object[] _values = new object[0];

        public Java.Lang.Object AnimatedValue { get; private set; }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { _values = values.Cast<object>().ToArray() };

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { _values = values.Cast<object>().ToArray() };

        public void SetIntValues(params int[] values) => _values = values.Cast<object>().ToArray();

        public void SetFloatValues(params float[] values) => _values = values.Cast<object>().ToArray();

        public override Animator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        internal object EndValue => _values.Length == 0 ? null : _values[_values.Length - 1];

        internal override void ApplyEnd()
        {
            var end = EndValue;
            AnimatedValue = end is int i ? i : end is float f ? (Java.Lang.Object)f : null;
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        public partial class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }
    }

    /// <summary>
    /// Animates a named property of a target ("alpha", "translationX", …): it ends set to the last value.
    /// </summary>
    public partial class ObjectAnimator : ValueAnimator
    {
        public Java.Lang.Object Target { get; set; }

        public string PropertyName { get; set; }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            var animator = new ObjectAnimator { Target = target, PropertyName = propertyName };
            animator.SetFloatValues(values);
            return animator;
        }

        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
        {
            var animator = new ObjectAnimator { Target = target, PropertyName = propertyName };
            animator.SetIntValues(values);
            return animator;
        }

        internal override void ApplyEnd()
        {
            base.ApplyEnd();
            var name = char.ToUpperInvariant(PropertyName[0]) + PropertyName.Substring(1);
            var property = Target?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite && EndValue != null)
            {
                property.SetValue(Target, Convert.ChangeType(EndValue, property.PropertyType));
            }
        }
    }

    /// <summary>
    /// Plays animators together or one after another; ends when the longest order of them ends.
    /// </summary>
    public sealed partial class AnimatorSet : Animator
    {
        readonly List<List<Animator>> _sequence = new List<List<Animator>>();

        public Builder Play(Animator anim)
        {
            _sequence.Add(new List<Animator> { anim });
            return new Builder(this, _sequence.Count - 1);
        }

        public void PlayTogether(params Animator[] items) => _sequence.Add(items.ToList());

        public void PlaySequentially(params Animator[] items) => _sequence.AddRange(items.Select(i => new List<Animator> { i }));

        internal override long TotalDuration => StartDelay + _sequence.Sum(step => step.Max(a => a.TotalDuration));

        /// <summary>
        /// Every child starts at once, whatever its step. Each child reports its end after its own
        /// total duration, not after the earlier steps as Android sequences them; only the set's
        /// own end waits for the summed steps.
        /// </summary>
        internal override void ApplyEnd()
        {
            foreach (var animator in _sequence.SelectMany(s => s))
            {
                animator.Start();
            }
        }

        public override void End()
        {
            foreach (var animator in _sequence.SelectMany(s => s))
            {
                animator.End();
            }

            base.End();
        }

        public sealed partial class Builder : Java.Lang.Object
        {
            readonly AnimatorSet _set;
            readonly int _step;

            internal Builder(AnimatorSet set, int step)
            {
                _set = set;
                _step = step;
            }

            public Builder With(Animator anim)
            {
                _set._sequence[_step].Add(anim);
                return this;
            }

            /// <summary>
            /// Each Before call inserts right after the played step. So play(a).Before(b).Before(c)
            /// runs a, c, b in turn, whereas Android starts both b and c together after a.
            /// </summary>
            public Builder Before(Animator anim)
            {
                _set._sequence.Insert(_step + 1, new List<Animator> { anim });
                return this;
            }
        }
    }
}
