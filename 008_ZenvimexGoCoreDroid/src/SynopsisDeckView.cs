/*
 * Hosts a stack of synopsis fragments in one placeholder, one page per view model in the deck view
 * model's buffer. On creation it adds a page for each buffered view model. It then follows buffer
 * changes: pages are added on top or popped off the back stack, and each handled change completes
 * the task source carried in its event args. CurrentFragment reports the fragment now in the
 * placeholder. If Mvx setup fails, the activity finishes instead.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;

using Phoenix.Core;

using SynopsisView = Zenvimex.Go.Core.Droid.SynopsisView;

namespace Zenvimex.Go.Core.Droid
{
    [global::Android.App.Activity(Label = "SynopsisDeckView", Theme = "@style/SearchTheme", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen
        | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation
        | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize
        | ConfigChanges.FontScale, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Behind, ResizeableActivity = false)]
    [MvxActivityPresentation]
    public class SynopsisDeckView : BaseActivity<SynopsisDeckViewModel>
    {
        MvxPropertyChangedListener viewModelListener;

        public override Android.Support.V4.App.Fragment CurrentFragment
        {
            get
            {
                // After a pop, this lookup yields the page that was beneath the removed one.
                return SupportFragmentManager.FindFragmentById(Resource.Id.fragment_placeholder);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // When EnsureMvxConfigured returns false, base.OnCreate still runs before Finish. None
            // of the layout, listener or pages is set up in that case.
            if (ZenvimexAndroidEnsureMvx.EnsureMvxConfigured(this))
            {
                base.OnCreate(savedInstanceState);

                // The action bar feature must be requested before SetContentView, because Android
                // rejects feature requests once content has been added.
                Window.RequestFeature(WindowFeatures.ActionBar);
                SetContentView(Resource.Layout.synopsis_holder);
                SupportActionBar.SetCustomView(Resource.Layout.actionbar_title_nav);
                SupportActionBar.SetDisplayShowCustomEnabled(true);

                viewModelListener = new MvxPropertyChangedListener(ViewModel);
                // The raw event args are cast to the deck-specific type that carries the change
                // hint and the task source.
                viewModelListener.Listen(() => ViewModel.SynopsisViewModelBuffer, (s, e) => OnViewModelBufferChange(e as SynopsisDeckPropertyChangedEventArgs));

                // Pages are added in buffer order, so the buffer's last view model ends up on top.
                if(ViewModel.SynopsisViewModelBuffer.Count > 0)
                {
                    foreach (SynopsisViewModel vm in ViewModel.SynopsisViewModelBuffer)
                    {
                        var fragment = new SynopsisView();
                        fragment.ViewModel = vm;
                        AddFragment(fragment);
                    }
                }
            }
            else
            {
                base.OnCreate(savedInstanceState);
                Finish();
            }
        }

        void OnViewModelBufferChange(SynopsisDeckPropertyChangedEventArgs args)
        {
            // Push adds the buffer's last view model as a new page. Completing the task source
            // releases the caller that is awaiting it. A full buffer recycles a view model to its
            // end (FIRST_TO_LAST), shown as a new page too, and back to its start (LAST_TO_FIRST),
            // which pops that page.
            if(args.ChangeHint == SynopsisDeckPropertyChangeHint.Push || args.ChangeHint == SynopsisDeckPropertyChangeHint.FIRST_TO_LAST)
            {
                var fragment = new SynopsisView();
                fragment.ViewModel = ViewModel.SynopsisViewModelBuffer.Last();
                AddFragment(fragment);
                // The result is set right after the add is committed, and CommitAllowingStateLoss
                // only schedules that transaction.
                args.TaskCompletionSource.SetResult(true);
            }
            else if(args.ChangeHint == SynopsisDeckPropertyChangeHint.Pop || args.ChangeHint == SynopsisDeckPropertyChangeHint.LAST_TO_FIRST)
            {
                // The immediate pop removes the top page synchronously. The lookup below therefore
                // already sees the page beneath it, which OnReveal tells it is visible again.
                SupportFragmentManager.PopBackStackImmediate();
                args.TaskCompletionSource.SetResult(true);

                    var newCurrent = SupportFragmentManager.FindFragmentById(Resource.Id.fragment_placeholder);

                    if (newCurrent is SynopsisView)
                        (newCurrent as SynopsisView).OnReveal();
            }              
        }

        void AddFragment(Android.Support.V4.App.Fragment fragment)
        {
            FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
            transaction.SetCustomAnimations(Resource.Animation.fade_in_ex, Resource.Animation.fade_out_ex,
                Resource.Animation.fade_in_ex, Resource.Animation.fade_out_ex);

            // The view model's requestId is used as the back-stack entry name. Fragments that are
            // not SynopsisView get an empty name.
            string tag = "";
            if (fragment is SynopsisView)
                tag = (fragment as SynopsisView).ViewModel.requestId;

            if(fragment is SynopsisView)
            {
                Bundle bundle = new Bundle();
                bundle.PutString("name", tag);
                bundle.PutString("associatedId", (fragment as SynopsisView).ViewModel.requestId);
            }

            transaction.Add(Resource.Id.fragment_placeholder, fragment);
            transaction.AddToBackStack(tag);
            // Allowing state loss lets the commit go through even after the activity has saved its
            // state, but that change may then be lost on restore.
            transaction.CommitAllowingStateLoss();
        }

        protected override void OnDestroy()
        {
            // The null check covers the path where Mvx setup failed and the listener was never
            // created.
            if (viewModelListener != null)
            {
                viewModelListener.Clear();
                viewModelListener.Dispose();
            }

            base.OnDestroy();
        }
    }
}
