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
                host.Do("tap Terms of use");
                var vm = (Zenvimex.Core.TermsConditionsViewModel)((IMvxBindingContextOwner)host.Process.TopActivity.ShownFragments.Select(x => x.Key).Last()).BindingContext.DataContext;
                _out.WriteLine("terms: " + (vm.TermsConditions == null ? "null" : vm.TermsConditions.RawValue + " | " + vm.TermsConditions.StringValue));
            }
        }
    }
}
