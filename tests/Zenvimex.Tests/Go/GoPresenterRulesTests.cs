using System;
using System.Reflection;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views.Attributes;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Xunit;
using Zenvimex.Core;
using Zenvimex.Core.Carousels;
using Zenvimex.Go.Core;
using Zenvimex.Tests.Support;
using GoResource = Zenvimex.Go.Core.Droid.Resource;

namespace Zenvimex.Tests.Go
{
    /// <summary>
    /// Where the Go app's setup (008's rules, and the head's own for the login) places its pages,
    /// on a phone and on a tablet.
    /// </summary>
    public class GoPresenterRulesTests
    {
        /// <summary>The app's setup, its presenter rules applied to a presenter.</summary>
        class Rules : Zenvimex.Go.Droid.Setup
        {
            public void ApplyTo(PhxAndroidPresenter presenter) => SetupCustomPresenter(presenter);
        }

        /// <summary>A presenter that gives the attribute a page is shown with (each page its own view).</summary>
        class Presenter : PhxAndroidPresenter
        {
            public Presenter() : base(new Assembly[0])
            {
            }

            public MvxBasePresentationAttribute For<TViewModel>() => GetPresentationAttribute(new MvxViewModelRequest(typeof(TViewModel), null, null));

            protected override Type GetViewType(Type viewModelType) => viewModelType;
        }

        static Presenter PresenterOn(FormFactor formFactor)
        {
            CoreHost.Reset().DeviceFormFactor = formFactor;
            var presenter = new Presenter();
            new Rules().ApplyTo(presenter);
            return presenter;
        }

        static void AssertFragment(MvxBasePresentationAttribute attribute, Type host, int container, bool backStack)
        {
            var fragment = Assert.IsAssignableFrom<MvxFragmentPresentationAttribute>(attribute);
            Assert.Equal(host, fragment.ActivityHostViewModelType);
            Assert.Equal(container, fragment.FragmentContentId);
            Assert.Equal(backStack, fragment.AddToBackStack);
        }

        [Theory]
        [InlineData(FormFactor.Phone)]
        [InlineData(FormFactor.Tablet)]
        public void GatePagesFadeIntoTheModalStackTheLoginOverThemAndTheTabsAreTheMainScreensRoots(FormFactor formFactor)
        {
            var presenter = PresenterOn(formFactor);

            AssertFragment(presenter.For<MarketingViewModel>(), typeof(PhxModalStackViewModel), GoResource.Id.content_frame, true);
            AssertFragment(presenter.For<PromptViewModel>(), typeof(PhxModalStackViewModel), GoResource.Id.content_frame, true);
            AssertFragment(presenter.For<LoginViewModel>(), typeof(PhxModalStackViewModel), Zenvimex.Go.Droid.Resource.Layout.content_overlaycontainer, true);
            AssertFragment(presenter.For<HomeCatalogViewModel>(), typeof(MainViewModel), GoResource.Id.content_frame, false);
            AssertFragment(presenter.For<LiveViewModel>(), typeof(MainViewModel), GoResource.Id.content_frame, false);
            var pin = Assert.IsType<PhxDialogFragmentPresentationAttribute>(presenter.For<PinViewModel>());
            Assert.True(pin.AddToBackStack);
            Assert.Equal(DialogPresentationStyle.CenterBottomScreen, pin.PresentationStyle);
            Assert.Equal(DialogPresentationStyle.FloatingCentreScreen, Assert.IsType<PhxDialogFragmentPresentationAttribute>(presenter.For<DialogPromptViewModel>()).PresentationStyle);
        }

        [Fact]
        public void OnAPhoneSettingsIsATabAndItsPagesStackOverTheMainScreen()
        {
            var presenter = PresenterOn(FormFactor.Phone);

            AssertFragment(presenter.For<SettingsViewModel>(), typeof(MainViewModel), GoResource.Id.content_frame, false);
            AssertFragment(presenter.For<MainFAQViewModel>(), typeof(MainViewModel), GoResource.Id.content_frame, false);
            AssertFragment(presenter.For<ParentalViewModel>(), typeof(MainViewModel), GoResource.Id.content_frame, true);
            AssertFragment(presenter.For<FAQViewModel>(), typeof(MainViewModel), GoResource.Id.content_frame, true);
            AssertFragment(presenter.For<TermsConditionsViewModel>(), typeof(MainViewModel), GoResource.Id.content_frame, true);
        }

        [Fact]
        public void OnATabletSettingsItsPagesAndTheSynopsisOpenInTheModalDeck()
        {
            var presenter = PresenterOn(FormFactor.Tablet);

            AssertFragment(presenter.For<SettingsViewModel>(), typeof(PhxModalDeckViewModel), GoResource.Id.content_frame, true);
            AssertFragment(presenter.For<ParentalViewModel>(), typeof(PhxModalDeckViewModel), GoResource.Id.content_frame, true);
            AssertFragment(presenter.For<FAQViewModel>(), typeof(PhxModalDeckViewModel), GoResource.Id.content_frame, true);
            AssertFragment(presenter.For<SynopsisViewModel>(), typeof(PhxModalDeckViewModel), GoResource.Id.content_frame, true);
        }
    }
}
