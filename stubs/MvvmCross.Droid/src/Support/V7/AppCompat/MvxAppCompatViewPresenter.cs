// Stand-in for MvvmCross 5 (MvvmCross.Droid.Support.V7.AppCompat): the presenter of apps built on the
// support library: activities as the base presenter does, support fragments into their host's
// container, support dialog fragments; closing a view model removes its fragment or dismisses its dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Support.V4.App;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Views.Attributes;
using MvvmCross.Droid.Views.Fragments;
using MvvmCross.Platform.Exceptions;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public class MvxAppCompatViewPresenter : MvxAndroidViewPresenter
    {
        public MvxAppCompatViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
            : base(androidViewAssemblies)
        {
        }

        /// <summary>The support fragment manager of the current activity.</summary>
        protected virtual FragmentManager CurrentFragmentManager => (CurrentActivity as FragmentActivity)?.SupportFragmentManager
            ?? throw new MvxException("The current activity (" + CurrentActivity?.GetType().Name + ") hosts no support fragments");

        public override void RegisterAttributeTypes()
        {
            base.RegisterAttributeTypes();
            AttributeTypesToActionsDictionary.Add(typeof(MvxFragmentPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => ShowFragment(view, (MvxFragmentPresentationAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => CloseFragment(viewModel, (MvxFragmentPresentationAttribute)attribute),
            });
            AttributeTypesToActionsDictionary.Add(typeof(MvxDialogFragmentPresentationAttribute), new MvxPresentationAttributeAction
            {
                ShowAction = (view, attribute, request) => ShowDialogFragment(view, (MvxDialogFragmentPresentationAttribute)attribute, request),
                CloseAction = (viewModel, attribute) => CloseFragment(viewModel, (MvxDialogFragmentPresentationAttribute)attribute),
            });
        }

        /// <summary>A fragment that declares no attribute shows in the current activity's content; a dialog fragment as a dialog.</summary>
        public override MvxBasePresentationAttribute CreatePresentationAttribute(Type viewModelType, Type viewType)
        {
            if (typeof(DialogFragment).IsAssignableFrom(viewType))
            {
                return new MvxDialogFragmentPresentationAttribute();
            }

            if (typeof(Fragment).IsAssignableFrom(viewType))
            {
                return new MvxFragmentPresentationAttribute();
            }

            return base.CreatePresentationAttribute(viewModelType, viewType);
        }

        /// <summary>
        /// Into the host fragment's children when the attribute names a host fragment; else into the
        /// current activity when it shows the host view model (or none is named); else once the host
        /// activity is on top.
        /// </summary>
        protected virtual void ShowFragment(Type view, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            if (attribute.FragmentHostViewType != null)
            {
                var manager = CurrentFragmentManager;
                manager.ExecutePendingTransactions();
                var host = FindFragments(manager).FirstOrDefault(attribute.FragmentHostViewType.IsInstanceOfType)
                    ?? throw new MvxException(attribute.FragmentHostViewType.Name + " is not shown to host " + view.Name);
                PerformShowFragmentTransaction(host.ChildFragmentManager, attribute, request, view);
                return;
            }

            var hostViewModelType = attribute.ActivityHostViewModelType;
            if (hostViewModelType != null && hostViewModelType != CurrentActivityViewModelType)
            {
                ShowHostActivity(hostViewModelType, request);
                return;
            }

            PerformShowFragmentTransaction(CurrentFragmentManager, attribute, request, view);
        }

        /// <summary>Replaces the container's fragment by the view's (tagged, with the attribute's animations, on the back stack if asked).</summary>
        protected virtual void PerformShowFragmentTransaction(FragmentManager fragmentManager, MvxFragmentPresentationAttribute attribute, MvxViewModelRequest request, Type view)
        {
            var tag = attribute.Tag ?? view.FullName;
            if (attribute.IsCacheableFragment && fragmentManager.FindFragmentByTag(tag) is IMvxFragmentView cached && ((Fragment)cached).IsAdded && view.IsInstanceOfType(cached))
            {
                cached.ViewModel = LoadViewModel(request);
                return;
            }

            var fragment = CreateFragment(view, request);
            var transaction = fragmentManager.BeginTransaction();
            if (attribute.EnterAnimation != int.MinValue && attribute.ExitAnimation != int.MinValue)
            {
                if (attribute.PopEnterAnimation != int.MinValue && attribute.PopExitAnimation != int.MinValue)
                {
                    transaction.SetCustomAnimations(attribute.EnterAnimation, attribute.ExitAnimation, attribute.PopEnterAnimation, attribute.PopExitAnimation);
                }
                else
                {
                    transaction.SetCustomAnimations(attribute.EnterAnimation, attribute.ExitAnimation);
                }
            }

            transaction.Replace(attribute.FragmentContentId, fragment, tag);
            if (attribute.AddToBackStack)
            {
                transaction.AddToBackStack(tag);
            }

            transaction.Commit();
        }

        protected virtual void ShowDialogFragment(Type view, MvxDialogFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var dialog = (DialogFragment)CreateFragment(view, request);
            dialog.Cancelable = attribute.Cancelable;
            var tag = attribute.Tag ?? view.FullName;
            var transaction = CurrentFragmentManager.BeginTransaction();
            if (attribute.AddToBackStack)
            {
                transaction.AddToBackStack(tag);
            }

            dialog.Show(transaction, tag);
        }

        /// <summary>A new fragment of the view with the request's view model.</summary>
        protected virtual Fragment CreateFragment(Type view, MvxViewModelRequest request)
        {
            var fragment = (Fragment)Activator.CreateInstance(view);
            if (fragment is IMvxFragmentView fragmentView)
            {
                fragmentView.ViewModel = LoadViewModel(request);
            }

            return fragment;
        }

        /// <summary>
        /// Finds the view model's fragment in the live activities: popped when its transaction is the
        /// top of its back stack, else dismissed (a dialog) or removed.
        /// </summary>
        protected virtual bool CloseFragment(IMvxViewModel viewModel, MvxFragmentPresentationAttribute attribute)
        {
            var fragment = LiveActivities.OfType<FragmentActivity>().Reverse()
                .SelectMany(activity => FindFragments(activity.SupportFragmentManager))
                .FirstOrDefault(f => (f as IMvxFragmentView)?.ViewModel == viewModel);
            if (fragment == null)
            {
                return false;
            }

            var manager = fragment.FragmentManager;
            var count = manager.BackStackEntryCount;
            if (count > 0 && manager.GetBackStackEntryAt(count - 1).Name == fragment.Tag)
            {
                manager.PopBackStackImmediate(fragment.Tag, FragmentManager.PopBackStackInclusive);
            }
            else if (fragment is DialogFragment dialog)
            {
                dialog.DismissAllowingStateLoss();
            }
            else
            {
                manager.BeginTransaction().Remove(fragment).Commit();
            }

            return true;
        }

        /// <summary>The manager's fragments and, depth first, their children (pending transactions run first).</summary>
        protected static IEnumerable<Fragment> FindFragments(FragmentManager manager)
        {
            manager.ExecutePendingTransactions();
            foreach (var fragment in manager.Fragments)
            {
                yield return fragment;
                foreach (var child in FindFragments(fragment.ChildFragmentManager))
                {
                    yield return child;
                }
            }
        }
    }
}
