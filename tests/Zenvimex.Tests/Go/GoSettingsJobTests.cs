using System;
using System.Linq;
using System.Threading;
using MvvmCross.Binding.BindingContext;
using Xunit;
using Xunit.Abstractions;

namespace Zenvimex.Tests.Go
{
    public class GoSettingsJobTests
    {
        readonly ITestOutputHelper _out;
        public GoSettingsJobTests(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Debug()
        {
            using (var host = AndroidHost.Host.Start("go"))
            {
                host.Do("tap MarketingLoginButton");
                host.Do("type UsernameEdit anna");
                host.Do("type PasswordEdit sunflower42");
                host.Do("tap LoginButton");
                Thread.Sleep(1000);
                host.Do("tap drawerButton");
                host.Do("tap Settings");
                host.Do("tap Parental controls");
                foreach (var d in "9999") host.Do("vm Digit " + d);
                _out.WriteLine(host.Screen);
                Thread.Sleep(6000);
                host.Do("wait");
                var vm = (Zenvimex.Core.PinViewModel)((IMvxBindingContextOwner)host.Process.TopActivity.ShownFragments.Select(x => x.Key).Last()).BindingContext.DataContext;
                _out.WriteLine("pin=" + vm.Pin + " locked=" + vm.PinLocked + " state=" + vm.State + " error=" + vm.Error?.RawValue);
                foreach (var d in "1234") host.Do("vm Digit " + d);
                _out.WriteLine("pin=" + vm.Pin + " locked=" + vm.PinLocked + " state=" + vm.State + " error=" + vm.Error?.RawValue);
                _out.WriteLine(host.Do("wait"));
            }
        }
    }
}
