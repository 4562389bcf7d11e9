// stubs/AndroidHost: what the user sees, as text: the top activity, its fragments and their view
// models, the dialogs and toasts showing, the shown views one a line, and what went to other apps.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;

namespace AndroidHost
{
    public sealed partial class Host
    {
        /// <summary>
        /// The screen, one thing a line: "activity Name (ViewModel)", "fragment Name (ViewModel)"
        /// (indented by nesting), the shown views of the activity's window indented by nesting
        /// (e.g. <c>#title TextView "Home"</c>, <c>#list MvxRecyclerView 3 items</c>), then each showing
        /// dialog with its views, the status bar's notifications, the toasts and the intents that
        /// went to other apps since the last command.
        /// </summary>
        public string Screen
        {
            get
            {
                var lines = new List<string>();
                var top = Process.TopActivity;
                if (top == null || Process.ProcessKilled)
                {
                    lines.Add("no activity (the app has closed)");
                }
                else if (Process.TopActivityState == ActivityState.Stopped)
                {
                    lines.Add("home screen (" + _name + " in the background)");
                }
                else
                {
                    lines.Add("activity " + Describe(top));
                    lines.AddRange(top.ShownFragments.Select(f => new string(' ', 2 * f.Value) + "fragment " + Describe(f.Key)));
                    Views(top.Window.DecorView, 1, lines);
                    foreach (var dialog in Process.Dialogs.Where(d => d.IsShowing && (d.OwnerActivity == null || d.OwnerActivity == top)))
                    {
                        lines.Add("dialog " + ClassName(dialog.GetType()) + (string.IsNullOrEmpty(dialog.Title) ? string.Empty : " " + Quote(dialog.Title)));
                        Views(dialog.Window.DecorView, 1, lines);
                    }
                }

                lines.AddRange(NotificationLines);
                lines.AddRange(CastLines());
                lines.AddRange(_toasts.Select(t => "toast " + Quote(t)));
                lines.AddRange(_elsewhere.Select(i => "elsewhere " + i + (i.Extras == null ? string.Empty : " " + string.Join(" ", i.Extras.KeySet().OrderBy(k => k).Select(k => k + "=" + i.Extras.Get(k))))));
                return string.Join(Environment.NewLine, lines);
            }
        }

        /// <summary>The view models of the top activity and its shown fragments, bottom first.</summary>
        IEnumerable<object> ScreenViewModels()
        {
            var top = Process.TopActivity;
            return top == null
                ? Enumerable.Empty<object>()
                : new object[] { top }.Concat(top.ShownFragments.Select(f => f.Key)).Select(ViewModelOf).Where(vm => vm != null);
        }

        static object ViewModelOf(object view) => (view as IMvxBindingContextOwner)?.BindingContext?.DataContext;

        static string Describe(object view)
        {
            var viewModel = ViewModelOf(view);
            return ClassName(view.GetType()) + (viewModel == null ? string.Empty : " (" + ClassName(viewModel.GetType()) + ")");
        }

        static string ClassName(Type type) => type.Name.Split('`')[0];

        static string Quote(string text) => "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";

        static void Views(View view, int depth, List<string> lines)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }

            var line = Line(view);
            if (line != null)
            {
                lines.Add(new string(' ', 2 * depth) + line);
                depth++;
            }

            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Views(group.GetChildAt(i), depth, lines);
                }
            }
        }

        /// <summary>The view's line, or null for a view that shows nothing of its own (a plain layout).</summary>
        static string Line(View view)
        {
            var id = IdName(view);
            var parts = new List<string> { ClassName(view.GetType()) };
            if (id != null)
            {
                parts.Insert(0, "#" + id);
            }

            var shows = view.IsFocused || view.Selected || id != null && (view is ViewGroup ? view.Clickable : !(view is TextView));
            if (view is TextView text)
            {
                shows |= text.Text.Length > 0 || text is EditText || !string.IsNullOrEmpty(text.Hint);
                if (text.Text.Length > 0)
                {
                    parts.Add(Quote(text.Text));
                }
                else if (!string.IsNullOrEmpty(text.Hint))
                {
                    parts.Add("hint=" + Quote(text.Hint));
                }
            }

            if (view is CompoundButton button)
            {
                shows = true;
                parts.Add(button.Checked ? "checked" : "unchecked");
            }

            if (view is Android.Webkit.WebView web && web.Url != null)
            {
                shows = true;
                parts.Add(web.Url);
            }

            if (view is RecyclerView list)
            {
                shows = true;
                parts.Add((list.GetAdapter()?.ItemCount ?? 0) + " items");
                if (list.GetLayoutManager() is LinearLayoutManager layout && layout.ScrolledPosition > 0)
                {
                    parts.Add("scrolled to " + layout.ScrolledPosition);
                }
            }

            if (!view.Enabled)
            {
                parts.Add("disabled");
            }

            if (view.Selected)
            {
                parts.Add("selected");
            }

            if (view.IsFocused)
            {
                parts.Add("focused");
            }

            return shows ? string.Join(" ", parts) : null;
        }

        static string IdName(View view)
        {
            try
            {
                return view.Id > 0 ? view.Resources.GetResourceEntryName(view.Id) : null;
            }
            catch (Resources.NotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// The first shown view of the top window (a dialog over the activity, else the activity)
        /// with that id name, else (unless idOnly) with that text.
        /// </summary>
        View FindShown(string target, bool idOnly)
        {
            var shown = ShownInTopWindow();
            return shown.FirstOrDefault(v => IdName(v) == target)
                ?? (idOnly ? null : shown.FirstOrDefault(v => (v as TextView)?.Text == target)
                    ?? shown.FirstOrDefault(v => string.Equals((v as TextView)?.Text, target, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Clicks the link (clickable span) with that text in a shown text view of the top window
        /// that moves through its links; false when there is none.
        /// </summary>
        bool TapLink(string target)
        {
            foreach (var view in ShownInTopWindow().OfType<TextView>().Where(t => t.MovementMethod is LinkMovementMethod))
            {
                var text = view.TextFormatted as ISpanned;
                var link = text?.GetSpans(0, text.Length(), Java.Lang.Class.FromType(typeof(ClickableSpan))).Cast<ClickableSpan>()
                    .FirstOrDefault(s => text.ToString().Substring(text.GetSpanStart(s), text.GetSpanEnd(s) - text.GetSpanStart(s)) == target);
                if (link != null)
                {
                    link.OnClick(view);
                    return true;
                }
            }

            return false;
        }

        /// <summary>The shown views of the top window (a dialog over the activity, else the activity).</summary>
        List<View> ShownInTopWindow()
        {
            var top = Process.TopActivity;
            var dialog = Process.Dialogs.LastOrDefault(d => d.IsShowing && (d.OwnerActivity == null || d.OwnerActivity == top));
            var root = dialog?.Window.DecorView ?? top?.Window.DecorView;
            var shown = new List<View>();
            if (root != null && Process.TopActivityState != ActivityState.Stopped)
            {
                Shown(root, shown);
            }

            return shown;
        }

        static void Shown(View view, List<View> shown)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }

            shown.Add(view);
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    Shown(group.GetChildAt(i), shown);
                }
            }
        }
    }
}
