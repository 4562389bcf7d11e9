// Stand-in only: the system side of the process (continued): the activity stack and its life cycle
// moves, services and their bindings, and broadcasts to receivers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public sealed partial class ActivityThread
    {
        internal sealed class ActivityRecord
        {
            public Activity Activity;
            public ActivityRecord ResultTo;
            public int RequestCode;
            public Result ResultCode = Result.Canceled;
            public Intent ResultData;
            public ActivityState State;
            public bool ResultSent;
            public readonly List<Action> PendingResults = new List<Action>();
        }

        sealed class ServiceRecord
        {
            public Service Service;
            public bool Started;
            public int LastStartId;
            public IBinder Binder;
            public readonly List<KeyValuePair<IServiceConnection, ComponentName>> Connections = new List<KeyValuePair<IServiceConnection, ComponentName>>();
        }

        /// <summary>
        /// An activity start from the app: queued, as on Android.
        /// </summary>
        internal void StartActivity(Context caller, Intent intent, int requestCode)
        {
            var from = (caller as Activity)?.Record;
            _handler.Post(() => Launch(intent, requestCode >= 0 ? from : null, requestCode));
        }

        void Changed(ActivityRecord record, ActivityState state)
        {
            record.State = state;
            ActivityChanged?.Invoke(this, new ActivityChangedEventArgs(record.Activity, state));
        }

        /// <summary>
        /// Finds the activity and puts it on top: an existing instance where the flags or its launch
        /// mode say so (new intent), else a new one; the one below pauses and stops.
        /// </summary>
        void Launch(Intent intent, ActivityRecord resultTo, int requestCode)
        {
            var type = Resolve(intent, typeof(Activity));
            if (type == null)
            {
                Unanswered(intent);
                return;
            }

            var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
            var mode = attribute?.LaunchMode ?? ManifestLaunchMode(type);
            var flags = intent.Flags;
            if ((flags & ActivityFlags.NewTask) != 0 && (flags & ActivityFlags.ClearTask) != 0)
            {
                foreach (var record in _activities.ToArray())
                {
                    record.Activity.IsFinishing = true;
                    Destroy(record);
                }
            }

            var existing = _activities.LastOrDefault(r => r.Activity.GetType() == type);
            var top = _activities.LastOrDefault();
            var singleTop = (flags & ActivityFlags.SingleTop) != 0 || mode != LaunchMode.Multiple;
            // SingleTask and SingleInstance reuse an instance found anywhere in this one stack. On
            // Android, a SingleInstance activity is kept alone in its own task, and activities it
            // launches go to another task.
            if (existing != null && (existing == top && singleTop || (flags & ActivityFlags.ClearTop) != 0 || mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance))
            {
                foreach (var above in _activities.Skip(_activities.IndexOf(existing) + 1).Reverse().ToArray())
                {
                    above.Activity.IsFinishing = true;
                    Destroy(above);
                }

                if (singleTop)
                {
                    Pause(existing);
                    existing.Activity.Intent = existing.Activity.Intent ?? intent;
                    existing.Activity.PerformNewIntent(intent);
                    Resume(existing);
                    return;
                }

                existing.Activity.IsFinishing = true;
                Destroy(existing);
                top = _activities.LastOrDefault();
            }

            if (top != null)
            {
                Pause(top);
            }

            var activity = (Activity)Instantiate(type);
            var created = new ActivityRecord { Activity = activity, ResultTo = resultTo, RequestCode = requestCode };
            activity.Record = created;
            activity.Attach(new ContextImpl());
            activity.Intent = intent;
            _activities.Add(created);
            activity.PerformCreate(null);
            Changed(created, ActivityState.Created);
            Resume(created);
            if (top != null && _activities.Contains(top))
            {
                Stop(top);
                if (top.Activity.GetType().GetCustomAttribute<ActivityAttribute>(false)?.NoHistory == true || (top.Activity.Intent?.Flags & ActivityFlags.NoHistory) != 0)
                {
                    top.Activity.IsFinishing = true;
                    Destroy(top);
                }
            }
        }

        void Resume(ActivityRecord record)
        {
            if (record.State == ActivityState.Resumed)
            {
                return;
            }

            if (record.State == ActivityState.Stopped)
            {
                record.Activity.PerformRestart();
                Changed(record, ActivityState.Started);
            }
            else if (record.State == ActivityState.Created)
            {
                record.Activity.PerformStart();
                Changed(record, ActivityState.Started);
            }

            foreach (var result in record.PendingResults.ToArray())
            {
                result();
            }

            record.PendingResults.Clear();
            record.Activity.PerformResume();
            Changed(record, ActivityState.Resumed);
            record.Activity.PerformWindowFocus(true);
        }

        void Pause(ActivityRecord record)
        {
            if (record.State == ActivityState.Resumed)
            {
                record.Activity.PerformWindowFocus(false);
                record.Activity.PerformPause();
                Changed(record, ActivityState.Paused);
            }
        }

        Bundle Stop(ActivityRecord record)
        {
            Pause(record);
            if (record.State == ActivityState.Paused || record.State == ActivityState.Started)
            {
                var state = new Bundle();
                if (!record.Activity.IsFinishing)
                {
                    record.Activity.PerformSaveInstanceState(state);
                }

                record.Activity.PerformStop();
                Changed(record, ActivityState.Stopped);
                return state;
            }

            return null;
        }

        void Destroy(ActivityRecord record)
        {
            if (record.State == ActivityState.Destroyed)
            {
                return;
            }

            Stop(record);
            record.Activity.PerformDestroy();
            _activities.Remove(record);
            Changed(record, ActivityState.Destroyed);
            SendResult(record);
        }

        /// <summary>The finishing activity's result goes to the one that started it for one (once), before that one resumes.</summary>
        void SendResult(ActivityRecord record)
        {
            if (!record.ResultSent && record.ResultTo != null && _activities.Contains(record.ResultTo))
            {
                var to = record.ResultTo;
                var (code, data, requestCode) = (record.ResultCode, record.ResultData, record.RequestCode);
                to.PendingResults.Add(() => to.Activity.PerformActivityResult(requestCode, code, data));
            }

            record.ResultSent = true;
        }

        /// <summary>
        /// A Finish (or FinishAffinity) from the app: queued; the activity below resumes, then the
        /// finishing one stops and goes (so the app is not in the background in between).
        /// </summary>
        internal void RequestFinish(Activity activity, bool affinity)
        {
            _handler.Post(() =>
            {
                var record = activity.Record;
                if (record == null || !_activities.Contains(record))
                {
                    return;
                }

                var finishing = affinity ? _activities.Take(_activities.IndexOf(record) + 1).ToList() : new List<ActivityRecord> { record };
                var wasTop = _activities.LastOrDefault() == record;
                Pause(record);
                foreach (var other in finishing)
                {
                    other.Activity.IsFinishing = true;
                }

                var below = _activities.Except(finishing).LastOrDefault();
                if (wasTop && below != null)
                {
                    foreach (var other in finishing.Where(r => r != record))
                    {
                        Destroy(other);
                    }

                    SendResult(record);
                    Resume(below);
                    Destroy(record);
                }
                else
                {
                    foreach (var other in Enumerable.Reverse(finishing))
                    {
                        Destroy(other);
                    }
                }
            });
        }

        /// <summary>
        /// Destroys the activity and makes it anew with its saved state (a configuration change).
        /// </summary>
        internal void Recreate(ActivityRecord record)
        {
            if (record == null || !_activities.Contains(record))
            {
                return;
            }

            var wasResumed = record.State == ActivityState.Resumed;
            record.Activity.IsChangingConfigurations = true;
            var state = Stop(record) ?? new Bundle();
            var index = _activities.IndexOf(record);
            record.Activity.PerformDestroy();
            Changed(record, ActivityState.Destroyed);
            var activity = (Activity)Instantiate(record.Activity.GetType());
            activity.Record = record;
            activity.Attach(new ContextImpl());
            activity.Intent = record.Activity.Intent;
            record.Activity = activity;
            activity.PerformCreate(state);
            Changed(record, ActivityState.Created);
            activity.PerformStart();
            activity.PerformRestoreInstanceState(state);
            Changed(record, ActivityState.Started);
            if (wasResumed || index == _activities.Count - 1)
            {
                Resume(record);
            }
        }

        ServiceRecord FindService(Type type) => _services.FirstOrDefault(s => s.Service.GetType() == type);

        ServiceRecord EnsureService(Type type)
        {
            var record = FindService(type);
            if (record == null)
            {
                var service = (Service)Instantiate(type);
                service.Attach(new ContextImpl());
                record = new ServiceRecord { Service = service };
                _services.Add(record);
                service.OnCreate();
                ServiceCreated?.Invoke(this, service);
            }

            return record;
        }

        void MaybeDestroy(ServiceRecord record)
        {
            if (!record.Started && record.Connections.Count == 0 && _services.Remove(record))
            {
                record.Service.OnDestroy();
                ServiceDestroyed?.Invoke(this, record.Service);
            }
        }

        internal ComponentName StartService(Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null)
            {
                Unanswered(intent);
                return null;
            }

            _handler.Post(() =>
            {
                var record = EnsureService(type);
                record.Started = true;
                // The StartCommandResult that OnStartCommand returns is ignored here. On Android
                // it decides whether a killed service is restarted, and whether its intent is
                // redelivered.
                record.Service.OnStartCommand(intent, StartCommandFlags.None, ++record.LastStartId);
            });
            return new ComponentName(Application, type);
        }

        internal bool StopService(Intent intent)
        {
            var type = Resolve(intent, typeof(Service));
            var record = type == null ? null : FindService(type);
            if (record == null)
            {
                return false;
            }

            _handler.Post(() =>
            {
                record.Started = false;
                MaybeDestroy(record);
            });
            return true;
        }

        internal void StopSelf(Service service)
        {
            _handler.Post(() =>
            {
                var record = _services.FirstOrDefault(s => s.Service == service);
                if (record != null)
                {
                    record.Started = false;
                    MaybeDestroy(record);
                }
            });
        }

        /// <summary>
        /// Binds: the service is made if needed (AutoCreate), its OnBind binder goes to the connection.
        /// </summary>
        internal bool BindService(Context caller, Intent intent, IServiceConnection connection, Bind flags)
        {
            var type = Resolve(intent, typeof(Service));
            if (type == null)
            {
                if (BindDeviceService(intent, connection))
                {
                    return true;
                }

                Unanswered(intent);
                return false;
            }

            _handler.Post(() =>
            {
                var record = (flags & Bind.AutoCreate) != 0 ? EnsureService(type) : FindService(type);
                if (record == null)
                {
                    return;
                }

                if (record.Binder == null)
                {
                    record.Binder = record.Service.OnBind(intent);
                }

                var name = new ComponentName(Application, type);
                record.Connections.Add(new KeyValuePair<IServiceConnection, ComponentName>(connection, name));
                if (record.Binder != null)
                {
                    connection.OnServiceConnected(name, record.Binder);
                }
            });
            return true;
        }

        internal void UnbindService(IServiceConnection connection)
        {
            if (UnbindDeviceService(connection))
            {
                return;
            }

            foreach (var record in _services.Where(s => s.Connections.Any(c => c.Key == connection)).ToArray())
            {
                record.Connections.RemoveAll(c => c.Key == connection);
                if (record.Connections.Count == 0)
                {
                    // This stub passes null and ignores the return value, so OnRebind is never
                    // called. On Android, OnUnbind gets the intent that was used to bind, and a
                    // true return makes later binds call OnRebind instead of OnBind.
                    record.Service.OnUnbind(null);
                    record.Binder = null;
                    MaybeDestroy(record);
                }
            }
        }

        internal Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            _receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            // This stub always returns null; on Android the call returns the current sticky
            // broadcast that matches the filter, if there is one.
            return null;
        }

        internal void UnregisterReceiver(BroadcastReceiver receiver)
        {
            if (_receivers.RemoveAll(r => r.Key == receiver) == 0)
            {
                throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        /// <summary>
        /// Gives the broadcast to the registered receivers whose filters match (by priority), then to
        /// the [BroadcastReceiver] classes whose [IntentFilter] matches; unanswered when none does.
        /// </summary>
        void Deliver(Intent intent)
        {
            var registered = _receivers.Where(r => intent.Component == null && r.Value.Matches(intent)).OrderByDescending(r => r.Value.Priority).Select(r => r.Key).ToList();
            var declared = intent.Component != null
                ? new[] { Resolve(intent, typeof(BroadcastReceiver)) }.Where(t => t != null)
                : ComponentTypes.Types.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttribute<BroadcastReceiverAttribute>(false) != null && Filters(t).Any(f => f.Matches(intent)));
            var receivers = registered.Concat(declared.Select(t => (BroadcastReceiver)Instantiate(t))).ToList();
            if (receivers.Count == 0)
            {
                Unanswered(intent);
            }

            foreach (var receiver in receivers)
            {
                receiver.OnReceive(Application, intent);
            }
        }
    }
}
