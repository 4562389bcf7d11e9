/*
 * Tests the platform's view helpers under xUnit: alpha fades and pulses, countdown timers, expand
 * and slide animations, a focus menu, an intercepting web view client and layout, popovers, theme
 * styles and help rows. Each test opens a ListsHost in a using block and attaches views to its
 * activity with Show. It moves time on with Wait, so animations and timers run to their end with
 * no real delay, and it uses Run to let queued work go through. Asserts then read plain view
 * properties such as Visibility, Alpha, Text and ChildCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Core.Theme;
using Phoenix.Core.Theme.Styles;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Droid.Client;
using Xunit;
using Resource = Phoenix.Platform.Droid.Resource;

namespace Zenvimex.Tests.PhoenixDroid
{
    /// <summary>
    /// The platform's widgets, timers and animations on the stand-in's main thread, with the time
    /// moved on by the test.
    /// </summary>
    public class WidgetsTests
    {
        [Fact]
        public void A_fade_in_shows_the_view_at_once_and_a_fade_out_takes_it_out_of_the_layout_when_it_ends()
        {
            using (var host = new ListsHost())
            {
                var view = host.Show(new View(host.Activity) { Visibility = ViewStates.Gone });
                // The 400 is the fade length in milliseconds: the two waits of 200 below split it
                // in half, and only the second one ends the fade.
                var fade = new PhxAlphaAnimator(view, 400);

                // With the second argument false and a target of 0.8, the change comes before any
                // wait: the Gone view becomes Visible at alpha 0.8 at once.
                fade.AnimateAlpha(true, false, 0.8f);
                Assert.Equal((ViewStates.Visible, 0.8f), (view.Visibility, view.Alpha));
                // The view stays Visible for the whole fade-out. Only when the fade ends is it
                // Gone with alpha 0, so it stops taking space in the layout.
                fade.AnimateAlpha(false);
                host.Wait(200);
                Assert.Equal(ViewStates.Visible, view.Visibility);
                host.Wait(200);
                Assert.Equal((ViewStates.Gone, 0f), (view.Visibility, view.Alpha));

                // These are three calls in a row with no wait between them, and the last one wins.
                // The fade-out in the middle never makes the view Gone, so after 400 ms it is
                // Visible at the default full alpha of 1.
                fade.AnimateAlpha(true);
                fade.AnimateAlpha(false);
                fade.AnimateAlpha(true);
                host.Wait(400);
                Assert.Equal((ViewStates.Visible, 1f), (view.Visibility, view.Alpha));
            }
        }

        [Fact]
        public void A_pulse_moves_between_its_alphas_each_interval_until_it_ends_at_the_high_one()
        {
            using (var host = new ListsHost())
            {
                var view = host.Show(new ImageView(host.Activity));
                // The view pulses between 0.3 and 1, with 1000 ms as the starting interval.
                var pulse = new PhxInfiniteAlphaAnimator(view, 1000, 0.3f, 1f);

                // Start puts the view at the low alpha at once, which is the first sample.
                pulse.Start();
                var alphas = new List<float> { view.Alpha };
                host.Wait(1000);
                alphas.Add(view.Alpha);
                // The samples fall at 0, 1000, 2000 and 2500 ms, and each one lands on a bound:
                // 0.3, 1, 0.3, 1. The shorter 500 ms interval shows in the last gap.
                pulse.ChangeInterval(500);
                host.Wait(1000);
                alphas.Add(view.Alpha);
                host.Wait(500);
                alphas.Add(view.Alpha);
                // End is followed by a 2000 ms wait, longer than any interval, and the view rests
                // at the high alpha of 1 rather than somewhere between the bounds.
                pulse.End();
                host.Wait(2000);
                alphas.Add(view.Alpha);

                Assert.Equal(new[] { 0.3f, 1f, 0.3f, 1f, 1f }, alphas);
            }
        }

        [Fact]
        public void Countdowns_run_their_action_once_when_the_time_is_up_unless_cancelled_or_started_again()
        {
            using (var host = new ListsHost())
            {
                var runs = new List<string>();
                // The action runs once, 3000 ms after Start.
                var timer = new PhxCountdownActionTimer(() => runs.Add("dwell"), 3000, 1000, "ControlsDwellTimer");

                timer.Start();
                // At 2000 ms of the 3000 nothing has run. The next 1000 ms reaches the end, and
                // the action runs exactly once.
                host.Wait(2000);
                Assert.Empty(runs);
                host.Wait(1000);
                Assert.Equal(new[] { "dwell" }, runs);

                timer.Start();
                host.Wait(2000);
                // Starting again restarts the count. By the cancel the timer has run 2000 ms
                // twice, 4000 ms in all, but never 3000 ms in one go, so nothing runs. After
                // Cancel even 5000 ms brings no run, which leaves the single earlier entry.
                timer.Start();
                host.Wait(2000);
                timer.Cancel();
                host.Wait(5000);
                Assert.Single(runs);

                // This is the same kind of timer built through the interface. The elapsed action
                // is set first, Create takes the length, second number and name, and Start runs
                // it, so the second entry is added 500 ms later.
                IPhxCountdownTimer countdown = new PhxCountdownTimer();
                countdown.WithElapsedAction(() => runs.Add("promo")).Create(500, 100, "PromoTimer").Start();
                host.Wait(500);
                Assert.Equal(new[] { "dwell", "promo" }, runs);
            }
        }

        [Fact]
        public void Expanding_a_row_shows_its_answer_and_collapses_the_open_one_when_the_animation_ends()
        {
            using (var host = new ListsHost())
            {
                var root = host.Show(new LinearLayout(host.Activity));
                var open = new TextView(host.Activity);
                var tapped = new TextView(host.Activity) { Visibility = ViewStates.Gone };
                root.AddView(open);
                root.AddView(tapped);

                // Expanding shows both rows at once: the open one stays Visible while the tapped
                // one appears. Only at DefaultDurationMs is the open row Gone and the tapped one
                // at full alpha.
                AnimationUtils.AnimateExpandAndCollapse(root, open, tapped, true).Start();
                Assert.Equal((ViewStates.Visible, ViewStates.Visible), (open.Visibility, tapped.Visibility));
                host.Wait(AnimationUtils.DefaultDurationMs);
                Assert.Equal((ViewStates.Gone, ViewStates.Visible, 1f), (open.Visibility, tapped.Visibility, tapped.Alpha));

                // Passing the same view as both rows, with false, collapses that view, and after
                // the duration it is Gone.
                AnimationUtils.AnimateExpandAndCollapse(root, tapped, tapped, false).Start();
                host.Wait(AnimationUtils.DefaultDurationMs);
                Assert.Equal(ViewStates.Gone, tapped.Visibility);

                var slid = false;
                // The translation is 120 straight away, but the callback waits until
                // SlideDurationMs has passed.
                AnimationUtils.AnimateTranslationX(open, 120, () => slid = true);
                Assert.Equal((120f, false), (open.TranslationX, slid));
                host.Wait(AnimationUtils.SlideDurationMs);
                Assert.True(slid);
            }
        }

        /// <summary>
        /// This is the focus finder for the menu test. It records each search it is asked to make,
        /// and it answers with Target, or with the default focus when Target is null.
        /// </summary>
        class Finder : IPhxFocusFinder
        {
            public View Target { get; set; }

            public List<(View Root, FocusSearchDirection Direction)> Asked { get; } = new List<(View, FocusSearchDirection)>();

            public View FocusSearch(View root, FocusSearchDirection direction, View defaultFocus)
            {
                Asked.Add((root, direction));
                return Target ?? defaultFocus;
            }
        }

        /// <summary>
        /// Every item uses the popover item layout and view type 0. The item named home gets a
        /// fixed id, and the others keep the base selector's id, which the test below shows is
        /// popover_option.
        /// </summary>
        class MenuSelector : PhxTemplateSelector<Selection<string>>
        {
            public override int GetItemLayoutId(int fromViewType) => Resource.Layout.phx_popover_item;

            protected override int SelectItemViewType(Selection<string> item) => 0;

            protected override int SelectItemId(Selection<string> item) => item.Identifier == "home" ? 0x7f0b7101 : base.SelectItemId(item);
        }

        [Fact]
        public void A_focus_menu_makes_a_view_per_item_with_its_id_runs_the_item_click_and_asks_the_focus_finder()
        {
            using (var host = new ListsHost())
            {
                var items = new ObservableCollection<Selection<string>>(new[] { "home", "guide" }.Select(n => new Selection<string> { Identifier = n, Title = new PhxFormattedText(n) }));
                var clicked = new List<Selection<string>>();
                var finder = new Finder();
                // The source, click command, selector and finder are all set before Refresh.
                // Refresh then builds one child view per item, in source order.
                var menu = host.Show(new PhxFocusMenuLinearLayout(host.Activity, null));
                menu.ItemsSource = items;
                menu.ItemClick = new MvxCommand<Selection<string>>(clicked.Add);
                menu.SetTemplateSelector(new MenuSelector());
                menu.SetFocusFinder(finder);
                menu.Refresh();

                Assert.Equal(new[] { "home", "guide" }, Enumerable.Range(0, menu.ChildCount).Select(i => ((TextView)menu.GetChildAt(i)).Text));
                // The first child carries MenuSelector's fixed id, and the second carries the base
                // id.
                Assert.Equal(new[] { 0x7f0b7101, Resource.Id.popover_option }, Enumerable.Range(0, menu.ChildCount).Select(i => menu.GetChildAt(i).Id));
                // Clicking the second child runs ItemClick with the second item only.
                menu.GetChildAt(1).PerformClick();
                Assert.Equal(new[] { items[1] }, clicked);

                var elsewhere = host.Show(new Button(host.Activity));
                finder.Target = elsewhere;
                // A downward search from the first child goes to the finder. The finder is given
                // the menu itself as root, not the child, and the view it returns becomes the
                // result.
                Assert.Same(elsewhere, menu.FocusSearch(menu.GetChildAt(0), FocusSearchDirection.Down));
                Assert.Equal((menu, FocusSearchDirection.Down), finder.Asked.Single());

                // Adding to the observable source gives a third child without another Refresh, so
                // the menu follows changes to the collection.
                items.Add(new Selection<string> { Identifier = "search", Title = new PhxFormattedText("search") });
                Assert.Equal(3, menu.ChildCount);
            }
        }

        [Fact]
        public void The_intercepting_web_view_client_raises_links_of_its_scheme_instead_of_loading_them()
        {
            using (var host = new ListsHost())
            {
                var requests = new List<string>();
                // Links that start with this prefix are raised through UrlRequest rather than
                // loaded.
                var client = new PhxInterceptingWebViewClient("switch://");
                client.UrlRequest += requests.Add;
                var web = host.Show(new WebView(host.Activity));
                web.SetWebViewClient(client);
                web.LoadUrl("https://login.test/");

                // The scheme link leaves the page where it was and raises the whole link, query
                // included.
                web.FollowLink("switch://username?partner=1");
                Assert.Equal(("https://login.test/", "switch://username?partner=1"), (web.Url, requests.Single()));
                // An ordinary link loads and raises nothing, so the count stays at one.
                web.FollowLink("https://login.test/forgot");
                Assert.Equal(("https://login.test/forgot", 1), (web.Url, requests.Count));
            }
        }

        /// <summary>
        /// This relative layout intercepts touches or not, as the test sets Intercept.
        /// </summary>
        class TapLayout : PhxInterceptingRelativeLayout
        {
            public TapLayout(Android.Content.Context context) : base(context, null, 0)
            {
            }

            public bool Intercept { get; set; }

            public override bool OnInterceptTouchEvent(MotionEvent ev) => Intercept;
        }

        [Theory]
        [InlineData(false, "child")]
        [InlineData(true, "layout")]
        public void An_intercepting_layout_takes_the_touches_that_it_intercepts_and_passes_on_the_rest(bool intercept, string handledBy)
        {
            using (var host = new ListsHost())
            {
                var handled = new List<string>();
                var layout = host.Show(new TapLayout(host.Activity) { Intercept = intercept });
                var child = new View(host.Activity);
                layout.AddView(child);
                child.Touch += (sender, e) => handled.Add("child");
                layout.Touch += (sender, e) => handled.Add("layout");

                // A single down event at (5, 5) lands on the child. When the layout intercepts,
                // only its handler runs; otherwise only the child's handler runs. In both cases
                // dispatch reports the event as taken.
                Assert.True(layout.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 5, 5, 0)));
                Assert.Equal(new[] { handledBy }, handled);
            }
        }

        /// <summary>
        /// This is the view model for the popover test. Title and Selections fill the dialog, and
        /// SelectCommand records each tapped selection in Chosen. DismissPopoverRequested goes
        /// through SetProperty, so setting it to a new value raises the change the popover reacts
        /// to.
        /// </summary>
        public class ChoiceViewModel : MvxViewModel
        {
            bool _dismiss;

            public IFormattedText Title { get; set; }

            public List<Selection<string>> Selections { get; set; }

            public List<Selection<string>> Chosen { get; } = new List<Selection<string>>();

            /// <summary>
            /// Each read makes a new command, and every one adds to the same Chosen list.
            /// </summary>
            public IMvxCommand SelectCommand => new MvxCommand<Selection<string>>(Chosen.Add);

            public bool DismissPopoverRequested
            {
                get { return _dismiss; }
                set { SetProperty(ref _dismiss, value); }
            }
        }

        [Theory]
        [InlineData(false, GravityFlags.Center)]
        [InlineData(true, GravityFlags.Bottom)]
        public void A_popover_shows_the_choices_runs_the_tapped_one_and_goes_when_the_view_model_asks(bool actionSheet, GravityFlags gravity)
        {
            using (var host = new ListsHost())
            {
                var viewModel = new ChoiceViewModel
                {
                    Title = new PhxFormattedText("Record"),
                    Selections = new[] { "Episode", "Series" }.Select(n => new Selection<string> { Identifier = n, Title = new PhxFormattedText(n) }).ToList(),
                };
                // Both dialogs use the same Init and Show, and the case picks which one is built.
                // The expected gravity is Bottom for the action sheet and Center for the popover.
                var popover = actionSheet ? new PhxActionSheetDialog() : new PhxPopoverDialog();
                popover.Init(host.Activity.Root, viewModel, host.Context(viewModel));
                popover.Show();
                // Run lets the queued show go through, so the dialog exists before it is looked
                // up.
                host.Run();

                // Exactly one dialog is open on the host's thread.
                var dialog = host.Thread.Dialogs.Single();
                Assert.True(dialog.IsShowing);
                Assert.Equal(gravity, dialog.Window.Attributes.Gravity);
                Assert.Equal("Record", dialog.FindViewById<TextView>(Resource.Id.popover_title).Text);
                var options = dialog.FindViewById<ViewGroup>(Resource.Id.popover_options);
                Assert.Equal(new[] { "Episode", "Series" }, Enumerable.Range(0, options.ChildCount).Select(i => ((TextView)options.GetChildAt(i)).Text));
                options.GetChildAt(1).PerformClick();
                Assert.Equal(new[] { viewModel.Selections[1] }, viewModel.Chosen);

                // Setting the flag closes the dialog at once, with no Run needed.
                viewModel.DismissPopoverRequested = true;
                Assert.False(dialog.IsShowing);
            }
        }

        [Fact]
        public void Styles_from_the_theme_colour_and_label_views_and_name_their_images()
        {
            using (var host = new ListsHost())
            {
                // The theme is registered as the container singleton, so the Style extension and
                // the adapter find its styles by name.
                var theme = new PhxResourceContainer();
                theme.AddStyle("style.title", new PhxTextStyle { TextColor = new PhxColorResource(Color.Red), Text = "Untitled" });
                theme.AddStyle("style.lockIcon", new PhxImageStyle { Image = "ma15" });
                theme.AddStyle("style.toggleSwitch", new PhxSwitchStyle { BackgroundColor = new PhxColorResource(Color.Orange) });
                Mvx.RegisterSingleton<IPhxResourceContainer>(theme);
                var label = new TextView(host.Activity);
                var image = new ImageView(host.Activity);

                // Style returns whether the name is in the theme. The missing name returns false
                // and leaves the label as the title style set it: red text reading Untitled, taken
                // from the style's default text.
                Assert.True(label.Style("style.title"));
                Assert.True(image.Style("style.lockIcon"));
                Assert.False(label.Style("style.missing"));
                Assert.Equal(("Untitled", Color.Red.ToGraphicsColor()), (label.Text, label.CurrentTextColor));
                // An image name resolves to the drawable resource of the same name.
                Assert.Equal(Resource.Drawable.ma15, PhxViewStyleExtensions.GetDrawableForString(host.Activity, "ma15"));
                Assert.NotNull(image.Drawable);

                var blocked = new BlockedStateToImageValueConverter();
                // Content that is not entitled maps to that same drawable, and None maps to 0,
                // meaning no image.
                Assert.Equal(Resource.Drawable.ma15, blocked.Convert(ContentBlockedState.NOT_ENTITLED, typeof(int), null, null));
                Assert.Equal(0, blocked.Convert(ContentBlockedState.None, typeof(int), null, null));

                var privacy = new PrivacyAdapter(host.Context(null)) { ItemsSource = new[] { new Selection<string> { Title = new PhxFormattedText("Analytics"), Selected = true } } };
                var list = new Android.Support.V7.Widget.RecyclerView(host.Activity);
                list.SetLayoutManager(new Android.Support.V7.Widget.LinearLayoutManager(host.Activity));
                list.SetAdapter(privacy);
                // FindViewHolderForAdapterPosition only finds holders that have been laid out. The
                // list is therefore shown after the adapter is set and before the lookup.
                host.Show(list);
                var toggle = list.FindViewHolderForAdapterPosition(0).ItemView.FindViewById<Switch>(Resource.Id.EnabledSwitch);
                // The switch takes its checked state from the selection's Selected flag and its
                // background from the toggleSwitch style.
                Assert.True(toggle.Checked);
                Assert.Equal(Color.Orange.ToGraphicsColor(), ((Android.Graphics.Drawables.ColorDrawable)toggle.Background).Color);
            }
        }

        [Fact]
        public void A_help_row_expands_its_answer_when_tapped_and_collapses_the_one_open()
        {
            using (var host = new ListsHost())
            {
                // Two help entries are parsed from XML, each with a different question and the
                // same answer.
                var entries = new[] { "Where?", "When?" }.Select(q => new Selection<FAQItem> { Identifier = new FAQItem().Convert(XElement.Parse("<entry><question>" + q + "</question><answer>Here</answer></entry>"), null, null, null) }).ToList();
                var rows = entries.Select(entry =>
                {
                    var context = host.Context(entry);
                    // Each row is inflated through its own binding context without being attached,
                    // then added to the activity root by hand. Child i of the root is therefore
                    // row i.
                    var holder = new FAQItemViewHolder(context.BindingInflate(Resource.Layout.faq_item, host.Activity.Root, false), context);
                    host.Activity.Root.AddView(holder.ItemView);
                    holder.ExpandClick += (sender, e) => entry.Identifier.IsExpanded = !entry.Identifier.IsExpanded;
                    holder.OnAttachedToWindow();
                    holder.OnBindViewHolder();
                    return holder.ItemView.FindViewById<TextView>(Resource.Id.AnswerText);
                }).ToList();

                host.Activity.Root.GetChildAt(0).PerformClick();
                host.Wait(AnimationUtils.DefaultDurationMs);
                host.Activity.Root.GetChildAt(1).PerformClick();
                host.Wait(AnimationUtils.DefaultDurationMs);
                // The ExpandClick handler flips only the tapped entry, so the first entry's flag
                // is cleared here by hand. After the second row opened, the first answer is Gone.
                entries[0].Identifier.IsExpanded = false;

                Assert.Equal((ViewStates.Gone, ViewStates.Visible, "Here"), (rows[0].Visibility, rows[1].Visibility, rows[1].Text));
                // Tapping the open row again flips its flag back, and its answer collapses to
                // Gone.
                host.Activity.Root.GetChildAt(1).PerformClick();
                host.Wait(AnimationUtils.DefaultDurationMs);
                Assert.Equal(ViewStates.Gone, rows[1].Visibility);
            }
        }
    }
}
