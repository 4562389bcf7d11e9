// Stand-in for Xamarin.Android's Android.App.Dialog and AlertDialog: a dialog has its own window
// and content; showing and dismissing it is told to the host (ActivityThread), which gives it the
// keys while it is on top. An alert dialog lays out its title, message, view and buttons as views.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface, KeyEvent.ICallback
    {
        IDialogInterfaceOnDismissListener _onDismiss;
        IDialogInterfaceOnCancelListener _onCancel;
        bool _created;

        public Dialog(Context context) : this(context, 0)
        {
        }

        /// <summary>
        /// The theme resource is ignored here; Android applies it to the dialog's window.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Window = new Window(context);
            OwnerActivity = context as Activity;
        }

        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public Window Window { get; }

        public Activity OwnerActivity { get; set; }

        public bool IsShowing { get; private set; }

        public bool Cancelable { get; private set; } = true;

        public string Title { get; private set; }

        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        public View CurrentFocus => Window.CurrentFocus;

        public event EventHandler ShowEvent;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public void SetCancelable(bool flag) => Cancelable = flag;

        /// <summary>
        /// This stub has an empty body, so touching outside never cancels the dialog, whereas on
        /// Android a true argument makes such a touch cancel a cancelable dialog.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public virtual void SetTitle(string title) => Title = title;

        public void SetTitle(int titleId) => SetTitle(Context.Resources.GetString(titleId));

        public bool RequestWindowFeature(int featureId) => Window.RequestFeature((WindowFeatures)featureId);

        public void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

        public void SetContentView(View view) => Window.SetContentView(view);

        public void SetContentView(View view, ViewGroup.LayoutParams @params) => Window.SetContentView(view, @params);

        public View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)Window.FindViewById(id);

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _onDismiss = listener;

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _onCancel = listener;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual void Show()
        {
            if (IsShowing)
            {
                return;
            }

            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }

            OnStart();
            IsShowing = true;
            Window.Show(true);
            ActivityThread.Current?.DialogShowing(this, true);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            if (IsShowing)
            {
                // On Android, hide() only makes the window's view gone and isShowing() stays true.
                // Here hiding clears IsShowing, so a later Show runs OnStart again, where
                // Android's show() would just make the view visible.
                IsShowing = false;
                Window.Show(false);
                ActivityThread.Current?.DialogShowing(this, false);
            }
        }

        public virtual void Dismiss()
        {
            if (!_created)
            {
                return;
            }

            Hide();
            OnStop();
            _created = false;
            _onDismiss?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            _onCancel?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public virtual void OnBackPressed()
        {
            if (Cancelable)
            {
                Cancel();
            }
        }

        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            return OnKeyPress(e) || Window.SuperDispatchKeyEvent(e) || e.Dispatch(this);
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => keyCode == Keycode.Back;

        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                OnBackPressed();
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// A dialog with a title, a message, an optional view or list, and up to three buttons.
    /// </summary>
    public partial class AlertDialog : Dialog
    {
        readonly LinearLayout _panel;
        readonly TextView _title;
        readonly TextView _message;
        readonly Dictionary<int, Button> _buttons = new Dictionary<int, Button>();

        protected AlertDialog(Context context) : base(context)
        {
            _panel = new LinearLayout(context) { Orientation = Orientation.Vertical };
            _title = new TextView(context) { Visibility = ViewStates.Gone };
            _message = new TextView(context) { Visibility = ViewStates.Gone };
            _panel.AddView(_title);
            _panel.AddView(_message);
            SetContentView(_panel);
        }

        public override void SetTitle(string title)
        {
            base.SetTitle(title);
            _title.Text = title;
            _title.Visibility = title == null ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetMessage(string message)
        {
            _message.Text = message;
            _message.Visibility = message == null ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetView(View view)
        {
            // Children stack in the order the calls come, so a view set after a button lies below
            // it. Android's AlertDialog places the title, message, custom view and buttons in
            // fixed slots whatever the call order.
            _panel.AddView(view);
        }

        /// <summary>
        /// The button for DialogButtonType.Positive (-1), Negative (-2) or Neutral (-3); null if not set.
        /// </summary>
        public Button GetButton(int whichButton)
        {
            return _buttons.TryGetValue(whichButton, out var button) ? button : null;
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(whichButton));
                Dismiss();
            };
            _buttons[whichButton] = button;
            _panel.AddView(button);
        }

        void SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
        {
            for (int i = 0; i < items.Length; i++)
            {
                var which = i;
                var item = new TextView(Context) { Text = items[i], Focusable = true, Clickable = true };
                item.Click += (sender, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                _panel.AddView(item);
            }
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly List<Action<AlertDialog>> _steps = new List<Action<AlertDialog>>();
            bool _cancelable = true;

            public Builder(Context context)
            {
                _context = context;
            }

            /// <summary>
            /// The theme is ignored here, as in the Dialog constructor; Android builds the dialog
            /// with it.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context)
            {
            }

            public Context Context => _context;

            Builder Step(Action<AlertDialog> step)
            {
                _steps.Add(step);
                return this;
            }

            string Text(int resId) => _context.Resources.GetString(resId);

            public Builder SetTitle(string title) => Step(d => d.SetTitle(title));

            public Builder SetTitle(int titleId) => SetTitle(Text(titleId));

            public Builder SetMessage(string message) => Step(d => d.SetMessage(message));

            public Builder SetMessage(int messageId) => SetMessage(Text(messageId));

            public Builder SetView(View view) => Step(d => d.SetView(view));

            public Builder SetView(int layoutResId) => Step(d => d.SetView(LayoutInflater.From(_context).Inflate(layoutResId, null)));

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetItems(items, handler));

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Positive, text, handler));

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Text(textId), handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Negative, text, handler));

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Text(textId), handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.SetButton((int)DialogButtonType.Neutral, text, handler));

            public Builder SetCancelable(bool cancelable)
            {
                _cancelable = cancelable;
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => Step(d => d.SetOnDismissListener(listener));

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => Step(d => d.SetOnCancelListener(listener));

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context);
                foreach (var step in _steps)
                {
                    step(dialog);
                }

                dialog.SetCancelable(_cancelable);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace Android.Content
{
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }
}
