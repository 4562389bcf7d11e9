/*
 * Binds views hosted by ListsHost to a BoundScreen through MvxBind text, using the binding names
 * the host's setup registers, then changes the view model or drives the view and checks what the
 * view shows or writes back. The theory rows pair a text binding with a value and the text and
 * visibility it should give. The facts cover rich text, the switcher's fade timed on the host's
 * clock, colour, badge and progress bindings, seek bars, two-way focus, click and index bindings,
 * images loaded through an ISizeImageLoader registered with Mvx, and which converter the registry
 * returns for a name. Each test builds its own ListsHost inside a using block, so the
 * synchronization context is restored even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Core;
using Phoenix.Core;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Phoenix.Platform.Droid.Client;
using Square.Picasso;
using Xunit;
using Resource = Phoenix.Platform.Droid.Resource;

namespace Zenvimex.Tests.PhoenixDroid
{
    /// <summary>
    /// The platform's target bindings as the Play setup registers them, bound by MvxBind text to a
    /// view model, and the converters it fills the registry with.
    /// </summary>
    public class BindingsTests
    {
        /// <summary>
        /// Gives every fragment the same red font colour, so the text shown is just the fragments
        /// joined: "Sign " and "in" read "Sign in".
        /// </summary>
        static IFormattedText Rich(params string[] fragments)
        {
            var content = new ContentDefinition();
            foreach (var text in fragments)
            {
                content.WithFragment(FragmentDefinition.DefaultFragmentDefinition().WithText(text).WithFontColor(Color.Red));
            }

            return new PhxFormattedText().WithContentDefinition(content);
        }

        /// <summary>
        /// Each row holds a binding name, a bound value, the expected text and the expected
        /// visibility.
        /// </summary>
        public static IEnumerable<object[]> Texts()
        {
            // Copy params fill the {0} placeholder, so the text reads "Hi Sam"; a null value gives
            // empty text but leaves the label visible.
            yield return new object[] { "SW_Text", new PhxFormattedText("Hi {0}").WithCopyParams("Sam"), "Hi Sam", ViewStates.Visible };
            yield return new object[] { "SW_Text", null, "", ViewStates.Visible };
            yield return new object[] { "SW_FormattedText", Rich("Live ", "now"), "Live now", ViewStates.Visible };
            // An empty string under SW_TextVisibility hides the label (Gone), while any text shows
            // it.
            yield return new object[] { "SW_TextVisibility", "", "", ViewStates.Gone };
            yield return new object[] { "SW_TextVisibility", new PhxFormattedText("On now"), "On now", ViewStates.Visible };
            // The pin binding shows one bullet (U+2022) per character: "123" shows three bullets.
            yield return new object[] { "SW_Pin", "123", "\u2022\u2022\u2022", ViewStates.Visible };
        }

        [Theory]
        [MemberData(nameof(Texts))]
        public void Text_bindings_show_the_text_of_the_bound_value(string binding, object value, string shown, ViewStates visibility)
        {
            using (var host = new ListsHost())
            {
                var screen = new BoundScreen { Value = value };
                var label = host.Show(new TextView(host.Activity));
                // "SW_Text Value" binds the target property named first to the view model's Value
                // path.
                host.Bind(screen, label, binding + " Value");

                Assert.Equal((shown, visibility), (label.Text, label.Visibility));
            }
        }

        [Fact]
        public void Rich_text_keeps_its_styling_only_where_the_setup_asks_to_preserve_it()
        {
            using (var host = new ListsHost())
            {
                var screen = new BoundScreen { Value = Rich("Sign ", "in") };
                var preserved = host.Show(new TextView(host.Activity));
                var plain = host.Show(new TextView(host.Activity));
                // SW_RichText is registered with preserveFormattedText true and SW_FormattedText
                // with false, so only the first label keeps a SpannableString; both still read
                // "Sign in".
                host.Bind(screen, preserved, "SW_RichText Value");
                host.Bind(screen, plain, "SW_FormattedText Value");

                Assert.IsType<SpannableString>(preserved.TextFormatted);
                Assert.IsNotType<SpannableString>(plain.TextFormatted);
                Assert.Equal(("Sign in", "Sign in"), (preserved.Text, plain.Text));
                // The converter on its own also turns the rich value into a SpannableString.
                Assert.IsType<SpannableString>(new AndroidFormattedStringConverter().Convert(screen.Value, typeof(SpannableString), null, null));
            }
        }

        [Fact]
        public void A_switched_text_fades_out_then_shows_the_new_text_fading_in()
        {
            using (var host = new ListsHost())
            {
                var screen = new BoundScreen { Value = "Zen News" };
                var channel = host.Show(new TextView(host.Activity));
                host.Bind(screen, channel, "SW_TextSwitcher Value");
                // The test lets one fade-out duration pass on the host's clock before checking the
                // text and alpha after the first bind.
                host.Wait(AndroidTextSwitcherTextBinding.FadeOutDurationMs);
                Assert.Equal(("Zen News", 1f), (channel.Text, channel.Alpha));

                screen.Value = "Zen One";
                // Right after the change the old text is still shown, at alpha 0.
                Assert.Equal(("Zen News", 0f), (channel.Text, channel.Alpha));
                // One more fade-out duration on the host's clock completes the switch: the new
                // text is shown at full alpha.
                host.Wait(AndroidTextSwitcherTextBinding.FadeOutDurationMs);
                Assert.Equal(("Zen One", 1f), (channel.Text, channel.Alpha));
            }
        }

        [Fact]
        public void Colour_badge_and_progress_bindings_set_what_the_value_says()
        {
            using (var host = new ListsHost())
            {
                var screen = new BoundScreen { Value = new PhxCatalogItemBadge { Text = "NEW", Visible = true, TextColor = Color.White, BackgroundColor = Color.Red } };
                var badge = host.Show(new TextView(host.Activity));
                var tinted = host.Show(new TextView(host.Activity));
                var bar = host.Show(new ProgressBar(host.Activity) { Max = 200 });
                var thin = host.Show(new SimpleProgressBar(host.Activity));
                // The badge binding sets the text, the text colour, the background colour and the
                // visibility from one value; Empty() hides the view.
                host.Bind(screen, badge, PhxTextViewBadgeBinding.BindingName + " Value");
                Assert.Equal(("NEW", Android.Graphics.Color.White, ViewStates.Visible), (badge.Text, badge.CurrentTextColor, badge.Visibility));
                Assert.Equal(Android.Graphics.Color.Red, ((Android.Graphics.Drawables.ColorDrawable)badge.Background).Color);
                screen.Value = PhxCatalogItemBadge.Empty();
                Assert.Equal(ViewStates.Gone, badge.Visibility);

                screen.Value = new PhxColorResource(Color.Orange);
                // Two bindings in one text are separated by a semicolon; one colour value sets
                // both the background and the text colour.
                host.Bind(screen, tinted, "SW_Color Value; " + AndroidTextViewTextColorBinding.BindingName + " Value");
                Assert.Equal(Color.Orange.ToGraphicsColor(), tinted.CurrentTextColor);
                Assert.Equal(Color.Orange.ToGraphicsColor(), ((Android.Graphics.Drawables.ColorDrawable)tinted.Background).Color);

                screen.Value = 0.25;
                host.Bind(screen, bar, "Progress Value");
                host.Bind(screen, thin, "AnimatedProgress Value");
                // 0.25 on a bar with Max 200 gives a progress of 50, while the thin bar keeps the
                // fraction itself, checked to three decimals.
                Assert.Equal(50, bar.Progress);
                Assert.Equal(0.25, thin.Progress, 3);
                screen.Value = new PhxCatalogItemProgress(0.97, 0.95);
                // This progress value drives both bars full: 200 of 200, and 1.0.
                Assert.Equal((200, 1.0), (bar.Progress, thin.Progress));
            }
        }

        [Fact]
        public void A_seek_bar_follows_the_model_except_while_dragged_and_reports_the_drag()
        {
            using (var host = new ListsHost())
            {
                var screen = new BoundScreen { Number = 10 };
                var dragged = new List<object>();
                screen.Command = new MvxCommand<object>(dragged.Add);
                var bar = host.Show(new SeekBar(host.Activity) { Max = 100 });
                // Giving the bar a 200-pixel width lets a touch's x map to progress on its Max of
                // 100: x 100 gives 50, and x 150 gives 75.
                bar.Layout(0, 0, 200, 20);
                var user = host.Show(new SeekBar(host.Activity) { Max = 100 });
                user.Layout(0, 0, 200, 20);
                host.Bind(screen, bar, "SeekBarProgress Number; SeekBarStartTouchTracking Command; SeekBarEndTouchTracking Command");
                host.Bind(screen, user, "SeekBarUserProgress Number");
                Assert.Equal((10, 10), (bar.Progress, user.Progress));

                bar.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 40, 5, 0));
                // The model changes mid-drag; the dragged bar keeps the touch's progress while the
                // other bar follows to 20.
                screen.Number = 20;
                bar.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, 100, 5, 0));
                bar.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 100, 5, 0));
                // The start-tracking command received 10, the progress before the drag, and the
                // end-tracking command received 50, where the drag ended.
                Assert.Equal(new object[] { 10, 50 }, dragged);
                // SeekBarProgress never wrote 50 back, so Number stays 20.
                Assert.Equal((50, 20, 20), (bar.Progress, user.Progress, screen.Number));

                // SeekBarUserProgress writes the user's 75 back to Number, and the undragged bar
                // follows the model to 75.
                user.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Move, 150, 5, 0));
                Assert.Equal((75, 75), (screen.Number, bar.Progress));
            }
        }

        /// <summary>
        /// A minimal IViewIndex view: the binding sets the index through SetIndex, and Pick plays a
        /// user's choice by raising IndexChanged.
        /// </summary>
        class Picker : View, IViewIndex
        {
            public Picker(Android.Content.Context context) : base(context)
            {
            }

            public int Index { get; private set; }

            public event EventHandler<MvxValueEventArgs<int>> IndexChanged;

            /// <summary>
            /// Sets the index without raising IndexChanged, so an update from the model is not
            /// written back to it.
            /// </summary>
            public void SetIndex(int index, bool user) => Index = index;

            public void Pick(int index)
            {
                Index = index;
                IndexChanged?.Invoke(this, new MvxValueEventArgs<int>(index));
            }
        }

        [Fact]
        public void Focus_index_and_click_bindings_go_both_ways_where_the_user_acts()
        {
            using (var host = new ListsHost())
            {
                var screen = new BoundScreen { Number = 2 };
                var runs = 0;
                screen.Command = new MvxCommand(() => runs++);
                var field = host.Show(new EditText(host.Activity));
                var other = host.Show(new Button(host.Activity));
                var button = host.Show(new Button(host.Activity) { Enabled = false });
                var picker = host.Show(new Picker(host.Activity));
                host.Bind(screen, field, "SW_Focus Flag");
                host.Bind(screen, button, "ClickPreserveEnabled Command");
                host.Bind(screen, picker, "ViewIndex Number");

                // Setting Flag focuses the field; moving focus to another view writes false back
                // to Flag.
                screen.Flag = true;
                Assert.True(field.IsFocused);
                other.RequestFocus();
                Assert.False(screen.Flag);
                // The button started disabled; the command still runs once, and Enabled stays
                // false after the click.
                button.PerformClick();
                Assert.Equal((1, false), (runs, button.Enabled));

                Assert.Equal(2, picker.Index);
                // Number 2 set the picker's index, and the user's pick of 5 flows back to Number.
                picker.Pick(5);
                Assert.Equal(5, screen.Number);
            }
        }

        [Fact]
        public void Image_bindings_show_the_named_drawable_or_load_the_image_at_its_suggested_width()
        {
            using (var host = new ListsHost())
            {
                var urls = new List<(string, int)>();
                // The loader is registered before any binding is made, so the Picasso binding uses
                // it to build its URLs.
                Mvx.RegisterSingleton<ISizeImageLoader>(new UrlBuilder(urls));
                var screen = new BoundScreen { Value = "pg" };
                var icon = host.Show(new ImageView(host.Activity));
                var faded = host.Show(new ImageView(host.Activity));
                var poster = host.Show(new ImageView(host.Activity));
                host.Bind(screen, icon, "SW_Image Value");
                host.Bind(screen, faded, "SW_AnimatedImage Value");
                // The drawable is compared by its ToString against an ImageView given
                // Resource.Drawable.pg directly; an unknown name leaves no drawable.
                Assert.Equal(new ImageView(host.Activity).Also(v => v.SetImageResource(Resource.Drawable.pg)).Drawable.ToString(), icon.Drawable.ToString());
                Assert.Equal(1f, faded.Alpha);
                screen.Value = "no_such_image";
                Assert.Null(icon.Drawable);

                screen.Value = new ImageInfo { ImageUrl = "asset/1" };
                host.Bind(screen, poster, "Picasso Value");
                screen.Value = new ImageInfo { ImageUrl = "asset/2", SuggestedWidth = 480 };
                // With no suggested width the binding asks for 240, the width its factory passes
                // in; with a suggested width of 480 it asks for 480.
                Assert.Equal(new[] { ("asset/1", 240), ("asset/2", 480) }, urls);
                // The poster shows the URL the registered loader built for the second image.
                Assert.Equal("http://img.test/asset/2?w=480", ((ImageDrawable)poster.Drawable).Url);
            }
        }

        /// <summary>
        /// Records each image and width it is asked for, and returns a URL made from them.
        /// </summary>
        class UrlBuilder : ISizeImageLoader
        {
            readonly List<(string, int)> _asked;

            public UrlBuilder(List<(string, int)> asked)
            {
                _asked = asked;
            }

            public string GetUrl(ImageInfo image, int width)
            {
                _asked.Add((image.ImageUrl, width));
                return "http://img.test/" + image.ImageUrl + "?w=" + width;
            }
        }

        /// <summary>A converter of the app (the test assembly) named as one of the platform's.</summary>
        public class ClassificationToImageValueConverter : MvxValueConverter<ClassificationCategory, int>
        {
            protected override int Convert(ClassificationCategory value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => -1;
        }

        [Fact]
        public void The_app_s_converters_win_over_the_platform_s_of_the_same_name()
        {
            using (var host = new ListsHost())
            {
                var registry = Mvx.Resolve<IMvxValueConverterRegistry>();

                // The test assembly's converter of the same name is returned instead of the
                // platform's.
                Assert.IsType<ClassificationToImageValueConverter>(registry.Find("ClassificationToImage"));
                Assert.IsType<BlockedStateNotEntitlementValueConverter>(registry.Find("BlockedStateNotEntitlement"));
                // The true parameter reverses BoolToVisibility, so true gives Gone; without a
                // parameter, true gives Visible.
                Assert.Equal(ViewStates.Gone, registry.Find("BoolToVisibility").Convert(true, typeof(ViewStates), true, null));
                Assert.Equal(ViewStates.Visible, registry.Find("BoolToVisibility").Convert(true, typeof(ViewStates), null, null));
                // The platform's own converter, called directly, maps R18_PLUS to the r18
                // drawable.
                Assert.Equal(Resource.Drawable.r18, new Phoenix.Platform.Droid.Client.ClassificationToImageValueConverter().Convert(ClassificationCategory.R18_PLUS, typeof(int), null, null));
            }
        }
    }

    static class ViewExtensions
    {
        /// <summary>
        /// Runs the action on the object and returns the same object, so a throwaway view can be
        /// set up inside an expression.
        /// </summary>
        public static T Also<T>(this T view, Action<T> action)
        {
            action(view);
            return view;
        }
    }
}
