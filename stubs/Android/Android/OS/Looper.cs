// Stand-in for Xamarin.Android's Android.OS main-thread machinery: Looper, Handler, Message and
// SystemClock. One queue, the main looper's, which the host runs (ActivityThread.RunPending); time is
// the uptime clock, which the host can read and move on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Java.Lang;

namespace Android.OS
{
    /// <summary>
    /// The uptime clock: real time since the process started, plus what the host skipped ahead.
    /// </summary>
    public static partial class SystemClock
    {
        static readonly Stopwatch Clock = Stopwatch.StartNew();
        static long _skipped;

        public static long UptimeMillis()
        {
            return Clock.ElapsedMilliseconds + System.Threading.Interlocked.Read(ref _skipped);
        }

        public static long ElapsedRealtime()
        {
            return UptimeMillis();
        }

        internal static void Skip(long millis)
        {
            System.Threading.Interlocked.Add(ref _skipped, millis);
        }
    }

    /// <summary>
    /// The message loop of a thread. Only the main thread has one here.
    /// </summary>
    public sealed partial class Looper : Java.Lang.Object
    {
        static readonly Looper Main = new Looper();

        internal readonly MessageQueue Queue = new MessageQueue();

        internal System.Threading.Thread OwnerThread { get; private set; }

        Looper()
        {
        }

        public static Looper MainLooper
        {
            get { return Main; }
        }

        public bool IsCurrentThread
        {
            get { return OwnerThread == System.Threading.Thread.CurrentThread; }
        }

        /// <summary>
        /// The calling thread's looper: the main looper on the main thread, null elsewhere.
        /// </summary>
        public static Looper MyLooper()
        {
            return Main.IsCurrentThread ? Main : null;
        }

        /// <summary>
        /// Makes the calling thread the main thread.
        /// </summary>
        public static void PrepareMainLooper()
        {
            Main.OwnerThread = System.Threading.Thread.CurrentThread;
        }
    }

    /// <summary>
    /// The queue of a looper: callbacks and messages ordered by due time, then by posting order.
    /// </summary>
    internal sealed class MessageQueue
    {
        readonly List<Message> _messages = new List<Message>();

        public void Enqueue(Message message, long when)
        {
            // A killed process runs nothing more, and an ended one's code (an earlier app's task
            // still going on) posts nothing to the next: what they still post is dropped.
            var poster = Android.App.ActivityThread.Poster.Value;
            if (Android.App.ActivityThread.Current?.ProcessKilled == true || (poster != null && poster != Android.App.ActivityThread.Current))
            {
                return;
            }

            lock (_messages)
            {
                message.When = when;
                int index = _messages.FindIndex(m => m.When > when);
                _messages.Insert(index < 0 ? _messages.Count : index, message);
            }
        }

        public bool Remove(Predicate<Message> match)
        {
            lock (_messages)
            {
                return _messages.RemoveAll(match) > 0;
            }
        }

        public bool Contains(Predicate<Message> match)
        {
            lock (_messages)
            {
                return _messages.Exists(match);
            }
        }

        public long? NextWhen
        {
            get
            {
                lock (_messages)
                {
                    return _messages.Count == 0 ? (long?)null : _messages[0].When;
                }
            }
        }

        /// <summary>
        /// Runs every message that is due, including the ones that those post for now.
        /// </summary>
        public int RunDue()
        {
            int count = 0;
            while (true)
            {
                Message next;
                lock (_messages)
                {
                    if (_messages.Count == 0 || _messages[0].When > SystemClock.UptimeMillis())
                    {
                        return count;
                    }

                    next = _messages[0];
                    _messages.RemoveAt(0);
                }

                next.Target.DispatchMessage(next);
                count++;
            }
        }
    }

    public sealed partial class Message : Java.Lang.Object
    {
        public int What { get; set; }

        public int Arg1 { get; set; }

        public int Arg2 { get; set; }

        public Java.Lang.Object Obj { get; set; }

        public Bundle Data { get; set; }

        public Handler Target { get; set; }

        public long When { get; internal set; }

        internal Action Callback { get; set; }

        internal object CallbackKey { get; set; }

        public static Message Obtain()
        {
            return new Message();
        }

        public static Message Obtain(Handler handler, int what)
        {
            return new Message { Target = handler, What = what };
        }

        public void SendToTarget()
        {
            Target.SendMessage(this);
        }
    }

    /// <summary>
    /// Posts callbacks and messages to a looper's queue and handles its messages.
    /// </summary>
    public partial class Handler : Java.Lang.Object
    {
        readonly Action<Message> _handler;

        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public Handler(Action<Message> handler) : this()
        {
            _handler = handler;
        }

        public Handler(Looper looper, Action<Message> handler) : this(looper)
        {
            _handler = handler;
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            return PostDelayed(action, 0);
        }

        public bool Post(IRunnable runnable)
        {
            return PostDelayed(runnable, 0);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            return Enqueue(new Message { Target = this, Callback = action, CallbackKey = action }, delayMillis);
        }

        public bool PostDelayed(IRunnable runnable, long delayMillis)
        {
            return Enqueue(new Message { Target = this, Callback = runnable.Run, CallbackKey = runnable }, delayMillis);
        }

        public bool PostAtFrontOfQueue(Action action)
        {
            Looper.Queue.Enqueue(new Message { Target = this, Callback = action, CallbackKey = action }, long.MinValue);
            return true;
        }

        public void RemoveCallbacks(IRunnable runnable)
        {
            Looper.Queue.Remove(m => m.Target == this && Equals(m.CallbackKey, runnable));
        }

        public void RemoveCallbacks(Action action)
        {
            Looper.Queue.Remove(m => m.Target == this && Equals(m.CallbackKey, action));
        }

        /// <summary>
        /// Removes this handler's callbacks and messages whose object is the token (all of them for null).
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            Looper.Queue.Remove(m => m.Target == this && (token == null || m.Obj == token));
        }

        public Message ObtainMessage()
        {
            return new Message { Target = this };
        }

        public Message ObtainMessage(int what)
        {
            return new Message { Target = this, What = what };
        }

        public Message ObtainMessage(int what, Java.Lang.Object obj)
        {
            return new Message { Target = this, What = what, Obj = obj };
        }

        public bool SendMessage(Message message)
        {
            return SendMessageDelayed(message, 0);
        }

        public bool SendMessageDelayed(Message message, long delayMillis)
        {
            message.Target = this;
            return Enqueue(message, delayMillis);
        }

        public bool SendEmptyMessage(int what)
        {
            return SendMessage(ObtainMessage(what));
        }

        public bool SendEmptyMessageDelayed(int what, long delayMillis)
        {
            return SendMessageDelayed(ObtainMessage(what), delayMillis);
        }

        public void RemoveMessages(int what)
        {
            Looper.Queue.Remove(m => m.Target == this && m.Callback == null && m.What == what);
        }

        public bool HasMessages(int what)
        {
            return Looper.Queue.Contains(m => m.Target == this && m.Callback == null && m.What == what);
        }

        public virtual void DispatchMessage(Message message)
        {
            if (message.Callback != null)
            {
                message.Callback();
            }
            else if (_handler != null)
            {
                _handler(message);
            }
            else
            {
                HandleMessage(message);
            }
        }

        public virtual void HandleMessage(Message message)
        {
        }

        bool Enqueue(Message message, long delayMillis)
        {
            Looper.Queue.Enqueue(message, SystemClock.UptimeMillis() + System.Math.Max(0, delayMillis));
            return true;
        }
    }
}
