using System;
using Android.OS;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// A countdown on the main thread that runs its action when the time is up; Start starts it
    /// again from the full time, Cancel stops it before it runs. The name tells timers apart in logs.
    /// </summary>
    public class PhxCountdownActionTimer : CountDownTimer
    {
        private readonly Action _action;

        public PhxCountdownActionTimer(Action action, long millisInFuture, long countDownInterval, string name)
            : base(millisInFuture, countDownInterval)
        {
            _action = action;
            Name = name;
        }

        public string Name { get; private set; }

        public override void OnTick(long millisUntilFinished)
        {
        }

        public override void OnFinish()
        {
            _action?.Invoke();
        }
    }

    /// <summary>
    /// The platform's <see cref="IPhxCountdownTimer"/>, a <see cref="PhxCountdownActionTimer"/>
    /// made by Create.
    /// </summary>
    public class PhxCountdownTimer : IPhxCountdownTimer
    {
        private Action _elapsedAction;
        private PhxCountdownActionTimer _timer;

        public IPhxCountdownTimer WithElapsedAction(Action elapsedAction)
        {
            _elapsedAction = elapsedAction;
            return this;
        }

        public IPhxCountdownTimer Create(int millisInFuture, int countDownIntervalMS, string name)
        {
            _timer?.Cancel();
            _timer = new PhxCountdownActionTimer(() => _elapsedAction?.Invoke(), millisInFuture, countDownIntervalMS, name);
            return this;
        }

        /// <summary>
        /// Starts the countdown that Create set up (nothing before Create).
        /// </summary>
        public void Start()
        {
            _timer?.Start();
        }

        public void Cancel()
        {
            _timer?.Cancel();
        }
    }
}
