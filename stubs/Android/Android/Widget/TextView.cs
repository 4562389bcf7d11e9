// Stand-in for Xamarin.Android's Android.Widget text widgets: TextView, EditText, Button and the
// compound buttons. Text, hint, checked state and text styling are kept; text changes and editor
// actions reach watchers, listeners and events; an EditText takes typed keys.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    public partial class TextView : View
    {
        readonly List<ITextWatcher> _watchers = new List<ITextWatcher>();
        ICharSequence _text = new Java.Lang.String(string.Empty);
        IOnEditorActionListener _onEditorAction;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs == null)
            {
                return;
            }

            const string Ns = Resources.AndroidNamespace;
            _text = new Java.Lang.String(Resources.ResolveText(attrs.GetAttributeValue(Ns, "text")) ?? string.Empty);
            Hint = Resources.ResolveText(attrs.GetAttributeValue(Ns, "hint"));
            var size = attrs.GetAttributeValue(Ns, "textSize");
            TextSize = size == null ? TextSize : Resources.ParseDimension(size);
            Gravity = ViewGroup.LayoutParams.ParseGravity(attrs.GetAttributeValue(Ns, "gravity"));
            MaxLines = attrs.GetAttributeIntValue(Ns, "maxLines", MaxLines);
            ImeOptions = ParseImeOptions(attrs.GetAttributeValue(Ns, "imeOptions"));
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The text; setting it tells the watchers, the text events and OnTextChanged.
        /// </summary>
        public virtual string Text
        {
            get { return _text.ToString(); }
            set { TextFormatted = new Java.Lang.String(value); }
        }

        public ICharSequence TextFormatted
        {
            get { return _text; }
            set
            {
                var old = _text.ToString();
                var text = value ?? new Java.Lang.String(string.Empty);
                foreach (var watcher in _watchers.ToArray())
                {
                    watcher.BeforeTextChanged(_text, 0, old.Length, text.Length());
                }

                BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, text.Length()));
                _text = text;
                OnTextChanged(text, 0, old.Length, text.Length());
                foreach (var watcher in _watchers.ToArray())
                {
                    watcher.OnTextChanged(text, 0, old.Length, text.Length());
                }

                TextChanged?.Invoke(this, new TextChangedEventArgs(text.ToString(), 0, old.Length, text.Length()));
                // Watchers and handlers get a fresh copy of the text, so changes they make to it
                // never reach the view, unlike an Android EditText, which passes its live buffer.
                var editable = new Editable(text.ToString());
                foreach (var watcher in _watchers.ToArray())
                {
                    watcher.AfterTextChanged(editable);
                }

                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            }
        }

        public string Hint { get; set; }

        public ICharSequence HintFormatted
        {
            get { return Hint == null ? null : new Java.Lang.String(Hint); }
            set { Hint = value?.ToString(); }
        }

        public Color CurrentTextColor { get; private set; } = Color.Black;

        public float TextSize { get; set; } = 28f;

        public Typeface Typeface { get; set; } = Typeface.Default;

        public GravityFlags Gravity { get; set; }

        public int MaxLines { get; set; } = int.MaxValue;

        public InputTypes InputType { get; set; }

        public ImeAction ImeOptions { get; set; }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public bool AllCaps { get; private set; }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public int Length() => _text.Length();

        /// <summary>
        /// The lines of the text (its line breaks; nothing is laid out to wrap).
        /// </summary>
        public int LineCount => Length() == 0 ? 0 : Text.Split('\n').Length;

        public Android.Graphics.Drawables.Drawable[] CompoundDrawables { get; private set; } = new Android.Graphics.Drawables.Drawable[4];

        public void SetCompoundDrawables(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom)
            => CompoundDrawables = new[] { left, top, right, bottom };

        /// <summary>
        /// This stub sets no bounds on the drawables, unlike Android, which sizes each one to its
        /// intrinsic width and height.
        /// </summary>
        public void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom)
            => SetCompoundDrawables(left, top, right, bottom);

        public void SetText(string text, BufferType type) => Text = text;

        public void SetText(ICharSequence text, BufferType type) => TextFormatted = text;

        public void SetText(int resid) => Text = Resources.GetString(resid);

        public void SetTextColor(Color color) => CurrentTextColor = color;

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        /// <summary>
        /// Android fixes the height to exactly this many lines by setting the minimum as well; this
        /// stub sets only MaxLines.
        /// </summary>
        public void SetLines(int lines) => MaxLines = lines;

        /// <summary>
        /// This stub changes only MaxLines; Android's single-line mode also changes how the text is
        /// shown and how Enter is handled.
        /// </summary>
        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;

        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;

        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        public void SetOnEditorActionListener(IOnEditorActionListener listener) => _onEditorAction = listener;

        /// <summary>
        /// The keyboard's action key (done, search, go…): the listener, then the EditorAction event.
        /// </summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            if (_onEditorAction != null && _onEditorAction.OnEditorAction(this, actionCode, null))
            {
                return;
            }

            // Handled set by a handler of this event is never read by this stub.
            EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
        }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
        }

        public override string ToString() => base.ToString() + " \"" + Text + "\"";

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public partial interface IOnEditorActionListener : IJavaObject
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }

        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            public KeyEvent Event { get; }
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : this(context, null)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr, 0)
        {
            Focusable = attrs?.GetAttributeBooleanValue(Resources.AndroidNamespace, "focusable", true) ?? true;
            FocusableInTouchMode = true;
            Clickable = true;
        }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        /// <summary>
        /// Each call gives a new copy of the text, so edits to it are lost, unlike Android, which
        /// returns the view's live buffer.
        /// </summary>
        public IEditable EditableText => new Editable(Text);

        public void SetSelection(int index) => SelectionStart = SelectionEnd = index;

        public void SetSelection(int start, int stop)
        {
            SelectionStart = start;
            SelectionEnd = stop;
        }

        public void SelectAll() => SetSelection(0, Length());

        /// <summary>
        /// Typed keys edit the text: characters are added, Del takes the last one off.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // This stub edits only at the end of the text, whatever the selection: Del removes the
            // last character and a typed character is appended, whereas Android edits at the
            // cursor.
            if (keyCode == Keycode.Del && Length() > 0)
            {
                Text = Text.Substring(0, Length() - 1);
                return true;
            }

            if (e.UnicodeChar != 0)
            {
                Text += (char)e.UnicodeChar;
                SetSelection(Length());
                return true;
            }

            return base.OnKeyDown(keyCode, e);
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            // Android hands a hardware Enter to the listener as the ImeNull action along with the
            // key event, and inserts a line break in multi-line text; this stub always raises the
            // configured action (Done for ImeNull), with no event, at any line count.
            if (keyCode == Keycode.Enter || keyCode == Keycode.NumpadEnter)
            {
                OnEditorAction(ImeOptions == ImeAction.ImeNull ? ImeAction.Done : ImeOptions);
                return true;
            }

            return e.UnicodeChar != 0 || keyCode == Keycode.Del || base.OnKeyUp(keyCode, e);
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : this(context, null)
        {
        }

        public Button(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr, 0)
        {
            Focusable = attrs?.GetAttributeBooleanValue(Resources.AndroidNamespace, "focusable", true) ?? true;
            Clickable = attrs?.GetAttributeBooleanValue(Resources.AndroidNamespace, "clickable", true) ?? true;
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>
    /// A two-state button: clicking toggles it; the change reaches the listener and the event.
    /// </summary>
    public partial class CompoundButton : Button
    {
        bool _checked;
        IOnCheckedChangeListener _onCheckedChange;

        public CompoundButton(Context context) : this(context, null)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            _checked = attrs?.GetAttributeBooleanValue(Resources.AndroidNamespace, "checked", false) ?? false;
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }

                _checked = value;
                _onCheckedChange?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _onCheckedChange = listener;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            // Android's compound button returns whether the base click was handled, which can be
            // false; this stub always returns true.
            return base.PerformClick() || true;
        }

        public partial interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string TextOn { get; set; }

        public string TextOff { get; set; }
    }
}
