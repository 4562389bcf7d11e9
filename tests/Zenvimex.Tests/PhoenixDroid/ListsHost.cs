/*
 * Runs an ActivityThread on the test's own thread with one HostActivity, whose FrameLayout root
 * takes the views under test, and starts MvvmCross binding through an MvxAndroidSetup subclass.
 * That subclass registers the platform's custom target bindings by name and fills the converter
 * registry from the test and platform assemblies. Tests build a host, add views with Show, bind
 * view models with Bind, and advance the clock with Wait; queued work runs only when Run or Wait
 * is called. The constructor's order matters, because the binding setup needs the activity as its
 * context. BoundScreen and TestRow are the view models the tests bind.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Binders;
using MvvmCross.Binding.Bindings;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using Phoenix.Core.Carousels;
using Phoenix.Platform.Droid;
using Zenvimex.Tests.Support;

namespace Zenvimex.Tests.PhoenixDroid
{
    /// <summary>
    /// The Android side of the platform's list, widget and binding tests: the stand-in's main thread
    /// (the test's thread) with one activity, and MvvmCross's binding started as the Play app's setup
    /// starts it (its target bindings and converter filler).
    /// </summary>
    public sealed class ListsHost : IDisposable
    {
        /// <summary>
        /// Captured in the field initializer, before the constructor starts the thread, so Dispose
        /// can put back the context the test was running under.
        /// </summary>
        readonly SynchronizationContext _previous = SynchronizationContext.Current;
        /// <summary>
        /// The list keeps every binding alive for the host's life; nothing removes entries from it.
        /// </summary>
        readonly List<IMvxUpdateableBinding> _bindings = new List<IMvxUpdateableBinding>();

        public ListsHost()
        {
            CoreHost.Reset();
            Thread = new ActivityThread();
            Thread.Start(typeof(ListsHost).Assembly);
            // The activity is read back as TopActivity, so the cast relies on the activity just
            // started being the one on top.
            Thread.StartActivity(new Intent(Thread.Application, typeof(HostActivity)));
            Activity = (HostActivity)Thread.TopActivity;
            // Binding starts only after the activity exists, because the setup takes it as its
            // context.
            new BindingSetup(Activity).StartBinding();
        }

        public ActivityThread Thread { get; }

        public HostActivity Activity { get; }

        public IMvxAndroidBindingContext Context(object dataContext)
        {
            // The binding context uses the activity's layout inflater, so views inflated through
            // it bind against dataContext.
            return new MvxAndroidBindingContext(Activity, new MvxSimpleLayoutInflaterHolder(Activity.LayoutInflater), dataContext);
        }

        /// <summary>
        /// Binds the target to the data context by MvxBind text; the host holds the bindings, as a
        /// view's binding context does (the source holds them only weakly).
        /// </summary>
        public void Bind(object dataContext, object target, string bindingText)
        {
            // The binder is resolved on each call, so this is the binder registered by
            // StartBinding; every binding it returns is kept in _bindings.
            _bindings.AddRange(Mvx.Resolve<IMvxBinder>().Bind(dataContext, target, bindingText));
        }

        /// <summary>Puts the view on the screen and runs the main queue.</summary>
        public T Show<T>(T view) where T : View
        {
            Activity.Root.AddView(view);
            // Running the queue right after AddView lets the work the view posted finish before
            // the caller inspects it.
            Run();
            return view;
        }

        public void Run()
        {
            Thread.RunPending();
        }

        /// <summary>Moves the clock on and runs what came due.</summary>
        public void Wait(long millis)
        {
            // Moving the clock alone does not run anything; RunPending then runs the work that
            // came due, such as a text switcher's fade.
            Thread.SkipTime(TimeSpan.FromMilliseconds(millis));
            Thread.RunPending();
        }

        public void Dispose()
        {
            // Only the synchronization context is restored here; the host does not stop the
            // thread.
            SynchronizationContext.SetSynchronizationContext(_previous);
        }

        public class HostActivity : Activity
        {
            public FrameLayout Root { get; private set; }

            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                // Root is created in OnCreate, so it stays null until the activity is started.
                Root = new FrameLayout(this);
                SetContentView(Root);
            }
        }

        /// <summary>The binding part of the Play app's setup (its FillTargetFactories and FillValueConverters).</summary>
        sealed class BindingSetup : MvxAndroidSetup
        {
            public BindingSetup(Context context) : base(context)
            {
            }

            /// <summary>
            /// Runs only the binding builder's initialization, not the whole setup, which is why
            /// CreateApp may return null.
            /// </summary>
            public void StartBinding() => InitializeBindingBuilder();

            protected override IMvxApplication CreateApp() => null;

            protected override IEnumerable<Assembly> GetViewModelAssemblies() => new List<Assembly> { typeof(ListsHost).Assembly };

            /// <summary>
            /// The test assembly's converters sit with the platform's; BindingsTests shows that the
            /// test assembly's converter wins where the two share a name.
            /// </summary>
            protected override IEnumerable<Assembly> ValueConverterAssemblies => new List<Assembly> { typeof(ListsHost).Assembly, typeof(BoolToVisibilityValueConverter).Assembly };

            protected override void FillValueConverters(IMvxValueConverterRegistry registry)
            {
                // Filled by the platform's filler over both assemblies, instead of the setup's
                // default fill.
                registry.Fill(new PhxValueConverterRegistryFiller(), ValueConverterAssemblies);
            }

            protected override void FillTargetFactories(MvvmCross.Binding.Bindings.Target.Construction.IMvxTargetBindingFactoryRegistry registry)
            {
                // 240 is the width the Picasso binding requests when an image suggests none, as
                // the image test confirms.
                registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("Picasso", imageView => new PicassoImageBinding(imageView, 240)));
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_Text", label => new AndroidSimpleTextBinding(label)));
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_Pin", label => new PhxTextViewPinBinding(label, 2131559051)));
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_FormattedText", label => new TextViewAndroidFormattedTextBinding(label, false)));
                // Differs from SW_FormattedText only in keeping the formatted text.
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_RichText", label => new TextViewAndroidFormattedTextBinding(label, preserveFormattedText: true)));
                registry.RegisterFactory(new MvxCustomBindingFactory<View>("ClickPreserveEnabled", view => new AndroidViewClickBindingPreserveEnabled(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<ProgressBar>("Progress", view => new AndroidProgressBarTargetBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<SimpleProgressBar>("SimpleProgress", view => new AndroidSimpleProgressBarTargetBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<SimpleProgressBar>("AnimatedProgress", view => new AndroidAnimatedProgressBarTargetBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("SW_Image", imageView => new AndroidImageViewImageBinding(imageView)));
                registry.RegisterFactory(new MvxCustomBindingFactory<View>("SW_Color", view => new AndroidViewBackgroundColorBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>(AndroidTextViewTextColorBinding.BindingName, view => new AndroidTextViewTextColorBinding(view)));
                // The same binding type backs both seek bar names and is told which name it was
                // created for.
                registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarProgress", view => new AndroidSeekBarBinding(view, "SeekBarProgress")));
                registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarUserProgress", view => new AndroidSeekBarBinding(view, "SeekBarUserProgress")));
                registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarStartTouchTracking", view => new AndroidSeekBarTouchTrackingBinding(view, "SeekBarStartTouchTracking")));
                registry.RegisterFactory(new MvxCustomBindingFactory<SeekBar>("SeekBarEndTouchTracking", view => new AndroidSeekBarTouchTrackingBinding(view, "SeekBarEndTouchTracking")));
                registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("SW_AnimatedImage", imageView => new AndroidAnimatedImageViewImageBinding(imageView)));
                registry.RegisterFactory(new MvxCustomBindingFactory<View>(AndroidAnimatedVisibilityBinding.BindingName, view => new AndroidAnimatedVisibilityBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<View>("SW_Focus", view => new AndroidFocusBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_TextVisibility", view => new AndroidTextWithVisibilityBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("SW_TextSwitcher", view => new AndroidTextSwitcherTextBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<View>("ViewIndex", view => new ViewIndexBinding(view)));
                registry.RegisterFactory(new MvxCustomBindingFactory<TextView>(PhxTextViewBadgeBinding.BindingName, textview => new PhxTextViewBadgeBinding(textview)));
                // The base factories are registered after the custom ones.
                base.FillTargetFactories(registry);
            }
        }
    }

    /// <summary>A view model with one property of each kind that the tests bind.</summary>
    public class BoundScreen : MvxNotifyPropertyChanged
    {
        object _value;
        bool _flag;
        int _number;
        ICommand _command;

        public object Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public bool Flag
        {
            get { return _flag; }
            set { SetProperty(ref _flag, value); }
        }

        public int Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value); }
        }

        public ICommand Command
        {
            get { return _command; }
            set { SetProperty(ref _command, value); }
        }
    }

    /// <summary>A catalog row whose tiles arrive later (its ItemCount changes).</summary>
    public class TestRow : MvxNotifyPropertyChanged, IPhxCatalogViewModel
    {
        int _itemCount;

        public TestRow(string tag, int itemCount)
        {
            Tag = tag;
            _itemCount = itemCount;
        }

        public string Tag { get; }

        public int ItemCount
        {
            get { return _itemCount; }
            set { SetProperty(ref _itemCount, value); }
        }

        public PhxCatalogItemRenderMode ItemRenderHint => PhxCatalogItemRenderMode.Landscape;

        /// <summary>
        /// Initialize and Finalize do nothing and complete at once.
        /// </summary>
        System.Threading.Tasks.Task IPhxCatalogViewModel.Initialize() => System.Threading.Tasks.Task.CompletedTask;

        System.Threading.Tasks.Task IPhxCatalogViewModel.Finalize() => System.Threading.Tasks.Task.CompletedTask;
    }
}
