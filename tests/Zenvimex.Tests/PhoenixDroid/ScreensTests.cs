/*
 * Each test starts a fresh ScreensHost, acts through its navigation service, the view dispatcher
 * or simulated keys and process events, and pumps the main queue with WaitFor until the expected
 * screen, page or dialog appears. Assertions read the top activity, its current fragment and the
 * navigation service's main and top view models. Two recorders are registered as singletons after
 * the host starts: one replaces the popover dialog and keeps what it is given, and the other
 * replaces the lifecycle manager and records sleep and resume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using Phoenix.Core;
using Phoenix.Platform.Droid;
using Xunit;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace Zenvimex.Tests.PhoenixDroid
{
    /// <summary>
    /// The platform's screens as an app on the stand-in runs them: where the presenter puts what
    /// the navigation service opens (by the view's attribute, the setup's overrides, modal stacks,
    /// dialogs, embedded hosts), what Back and closing do, and how the app's life cycle reaches its
    /// lifecycle manager.
    /// </summary>
    public class ScreensTests
    {
        [Fact]
        public void TheSplashStartsTheAppOnItsMainScreen()
        {
            using (var host = new ScreensHost())
            {
                // MainViewModel is expected to be the exact instance MainScreen shows, and Splash
                // is expected to be found as the splash view type.
                Assert.IsType<MainScreenViewModel>(host.Navigation.MainViewModel);
                Assert.Same(host.Navigation.MainViewModel, ((MainScreen)host.Top).ViewModel);
                Assert.Equal(typeof(Splash), Mvx.Resolve<IPhxSplashViewTypeFinder>().GetSplashViewType());
            }
        }

        /// <summary>
        /// Home is placed by HomePage's attribute on MainScreen, login is moved into StackScreen by
        /// the setup's Modal override, and the full route reaches LivePage.
        /// </summary>
        [Theory]
        [InlineData("home", typeof(MainScreen), typeof(HomePage))]
        [InlineData("login", typeof(StackScreen), typeof(LoginPage))]
        [InlineData("://main/live", typeof(MainScreen), typeof(LivePage))]
        public void ARoutesPageGoesWhereItsAttributeOrOverrideSays(string route, Type activity, Type page)
        {
            using (var host = new ScreensHost())
            {
                var viewModel = host.Navigate(route);
                // The wait also checks the page's view model, because the page type alone could
                // match an earlier fragment.
                host.WaitFor(() => host.Page is IPhxFragment shown && shown.ViewModel == viewModel);

                Assert.IsType(activity, host.Top);
                Assert.IsType(page, host.Page);
            }
        }

        [Fact]
        public void ModalPagesStackInOneModalActivityThatGoesWithItsLastPage()
        {
            using (var host = new ScreensHost())
            {
                var login = host.Navigate("login");
                var prompt = host.Navigate("prompt");
                host.WaitFor(() => host.Page is PromptPage);
                var stack = (PhxModalStackViewModel)((StackScreen)host.Top).ViewModel;
                // Both modal pages go into one stack view model, in the order they were opened,
                // hosted by a single StackScreen.
                Assert.Equal(new IMvxViewModel[] { login, prompt }, stack.Pages);
                Assert.Single(host.Process.Activities.OfType<StackScreen>());

                // Closing the top page leaves StackScreen showing login, and closing the last page
                // finishes StackScreen and returns to MainScreen.
                Assert.True(host.Close(prompt));
                host.WaitFor(() => host.Page is LoginPage);
                Assert.IsType<StackScreen>(host.Top);

                Assert.True(host.Close(login));
                host.WaitFor(() => host.Top is MainScreen);
                Assert.Empty(host.Process.Activities.OfType<StackScreen>());
            }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void BackClosesTheTopModalPageThroughNavigationAndTheLastOneClosesTheStack(int pages)
        {
            using (var host = new ScreensHost())
            {
                // Take(pages) opens login, and prompt as well when pages is 2.
                var opened = new[] { "login", "prompt" }.Take(pages).Select(host.Navigate).ToList();
                host.WaitFor(() => host.Page is IPhxFragment page && page.ViewModel == opened.Last());

                host.Process.SendKey(Keycode.Back);
                // Back is expected to go through navigation, so the top view model becomes main
                // with one page or login with two, and only then do the screens follow.
                host.WaitFor(() => host.Navigation.CurrentTopViewModel == (pages == 1 ? host.Navigation.MainViewModel : opened[0]));

                host.WaitFor(() => pages == 1 ? host.Top is MainScreen : host.Page is LoginPage);
            }
        }

        [Fact]
        public void AModalPageOpenedWhileItsStackIsFinishingGetsANewStack()
        {
            using (var host = new ScreensHost())
            {
                var login = host.Navigate("login");
                host.WaitFor(() => host.Page is LoginPage);
                var first = host.Top;

                // Prompt is opened straight after login is closed, while the first StackScreen is
                // still finishing, and it is expected to get a new StackScreen.
                host.Close(login);
                host.Navigate("prompt");
                host.WaitFor(() => host.Page is PromptPage);

                Assert.NotSame(first, host.Top);
                Assert.True(first.IsFinishing);
            }
        }

        [Fact]
        public void ADialogTakesItsOverridesStyleAndBackClosesItsViewModel()
        {
            using (var host = new ScreensHost())
            {
                var pin = host.Navigate("pin");
                host.WaitFor(() => host.Process.Dialogs.Any(d => d.IsShowing));
                var dialog = (PinDialog)((MainScreen)host.Top).SupportFragmentManager.Fragments.Single(f => f is DialogFragment);
                // Pin's FloatingCentreScreen override is expected to show as Center gravity on the
                // dialog's window.
                Assert.Equal(GravityFlags.Center, dialog.Dialog.Window.Attributes.Gravity);

                // Back is expected to both dismiss the dialog and close its view model, leaving
                // main on top with no dialog fragment.
                host.Process.SendKey(Keycode.Back);
                host.WaitFor(() => !host.Process.Dialogs.Any(d => d.IsShowing));

                Assert.Same(host.Navigation.MainViewModel, host.Navigation.CurrentTopViewModel);
                Assert.DoesNotContain(((MainScreen)host.Top).SupportFragmentManager.Fragments, f => f is DialogFragment);
            }
        }

        [Fact]
        public void AViewModelOfARegisteredTypeShowsInItsHostOnly()
        {
            using (var host = new ScreensHost())
            {
                host.Navigate("live");
                // The player is only requested after LivePage is resumed, which is when the page
                // has registered as its host.
                host.WaitFor(() => host.Page is LivePage page && page.IsResumed);

                var player = host.Navigate("player");
                host.Process.RunPending();

                // The request ends in LivePage's Players and opens no new activity.
                Assert.Equal(new IMvxViewModel[] { player }, ((LivePage)host.Page).Players);
                Assert.IsType<MainScreen>(host.Top);
            }
        }

        [Fact]
        public void APopoverShowsInThePopoverDialogOverTheCurrentScreenUntilItCloses()
        {
            using (var host = new ScreensHost())
            {
                var dialog = new RecordingPopoverDialog();
                // Registered after the host starts, so the presenter resolves this recorder when
                // the popover opens.
                Mvx.RegisterSingleton<IPhxPopoverDialog>(dialog);

                var popover = host.Navigate("popover");
                host.Process.RunPending();
                // The dialog is expected to receive the popover view model, the window's content
                // view as its root, and a Show call.
                Assert.Equal(new object[] { popover, true, true }, new object[] { dialog.ViewModel, dialog.Root.Id == Android.Resource.Id.Content, dialog.Showing });

                host.Close(popover);
                // Closing the popover through navigation is expected to call Dismiss on the
                // dialog.
                Assert.False(dialog.Showing);
            }
        }

        [Fact]
        public void BringingBackAnOpenPageReusesItsFragment()
        {
            using (var host = new ScreensHost())
            {
                host.Navigate("home");
                host.WaitFor(() => host.Page is HomePage);
                var home = host.Page;

                var login = host.Navigate("login");
                host.WaitFor(() => host.Page is LoginPage);
                host.Close(login);
                host.WaitFor(() => host.Top is MainScreen);

                // Returning from the modal stack is expected to reuse the same HomePage fragment,
                // leaving only one in the main screen's fragment manager.
                Assert.Same(home, host.Page);
                Assert.Single(((MainScreen)host.Top).SupportFragmentManager.Fragments.OfType<HomePage>());
            }
        }

        [Fact]
        public void AnAppKillScreenLocksNavigation()
        {
            using (var host = new ScreensHost())
            {
                // The presentation type travels in the request's bundle under the presentation
                // key; showing through the view dispatcher skips navigation but is still expected
                // to lock it.
                var presentation = new MvxBundle(new Dictionary<string, string> { { NavigationService.PresentationTypeKey, PhxNavigationPresentationType.AppKill.ToString() } });
                Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(PromptViewModel), null, presentation));
                host.WaitFor(() => host.Page is PromptPage);

                Assert.True(host.Navigation.Locked);
                // While navigation is locked, Navigate returns null instead of opening home.
                Assert.Null(host.Navigate("home"));
            }
        }

        [Fact]
        public void TheMainScreenMadeAgainShowsTheOpenMainViewModel()
        {
            using (var host = new ScreensHost())
            {
                var main = host.Navigation.MainViewModel;
                // NewTask together with ClearTask makes a new MainScreen, which is expected to
                // show the existing main view model rather than a new one.
                host.Process.StartActivity(new Intent(host.Process.Application, typeof(MainScreen)).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask));
                // The wait skips any MainScreen that is still finishing, so it lands on the new
                // instance.
                host.WaitFor(() => host.Top is MainScreen screen && !screen.IsFinishing);

                Assert.Same(main, ((MainScreen)host.Top).ViewModel);
            }
        }

        [Theory]
        [InlineData("background", "sleep")]
        [InlineData("background,foreground", "sleep,resume")]
        [InlineData("rotate", "")]
        [InlineData("navigate", "")]
        public void TheAppsLifeCycleReachesItsManager(string steps, string expected)
        {
            using (var host = new ScreensHost())
            {
                var manager = new RecordingLifecycleManager();
                // The recorder replaces the lifecycle manager after the host starts, so only the
                // steps below are recorded.
                Mvx.RegisterSingleton<IApplicationLifecycleManager>(manager);
                // Steps run in order, with the queue pumped after each one; rotating or moving to
                // another activity must record nothing, and joining an empty list gives the empty
                // expected string.
                foreach (var step in steps.Split(','))
                {
                    switch (step)
                    {
                        case "background": host.Process.MoveToBackground(); break;
                        case "foreground": host.Process.MoveToForeground(); break;
                        case "rotate": host.Process.ChangeConfiguration(new Android.Content.Res.Configuration { Orientation = Android.Content.Res.Orientation.Landscape }); break;
                        case "navigate": host.Navigate("login"); host.WaitFor(() => host.Top is StackScreen); break;
                    }

                    host.Process.RunPending();
                }

                Assert.Equal(expected, string.Join(",", manager.Calls));
            }
        }

        sealed class RecordingPopoverDialog : IPhxPopoverDialog
        {
            public ViewGroup Root { get; private set; }

            public IMvxViewModel ViewModel { get; private set; }

            public bool Showing { get; private set; }

            public void Init(ViewGroup rootView, IMvxViewModel viewModel, MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext parentContext)
            {
                Root = rootView;
                ViewModel = viewModel;
            }

            public void Show() => Showing = true;

            public void Dismiss() => Showing = false;
        }

        sealed class RecordingLifecycleManager : PhxApplicationLifecycleManager
        {
            public List<string> Calls { get; } = new List<string>();

            public override Task OnSleepAsync()
            {
                // Each override records its call and completes at once, so nothing waits on real
                // sleep or resume work.
                Calls.Add("sleep");
                return Task.CompletedTask;
            }

            public override Task OnResumeAsync()
            {
                Calls.Add("resume");
                return Task.CompletedTask;
            }
        }
    }
}
