// The host's sample app: the home screen's view model. It asks the server stand-in for its cache
// version when it starts, greets the name typed or picked, and has a command that no view binds
// (Clear).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using MvvmCross.Core.ViewModels;

namespace AndroidHost.Sample
{
    public class HomeViewModel : MvxViewModel
    {
        string _name;
        string _greeting;
        string _server = "Server: asking";
        string _network;

        public HomeViewModel()
        {
            Greet = new MvxCommand(() => Greeting = "Hello, " + Name, () => !string.IsNullOrEmpty(Name));
            Pick = new MvxCommand<string>(name => Name = name);
            Clear = new MvxCommand(() => Name = Greeting = null);
        }

        public string Title => "Sample";

        public List<string> Names { get; } = new List<string> { "Ada", "Grace", "Linus" };

        public string Name
        {
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value))
                {
                    Greet.RaiseCanExecuteChanged();
                }
            }
        }

        public string Greeting
        {
            get { return _greeting; }
            set { SetProperty(ref _greeting, value); }
        }

        public string Server
        {
            get { return _server; }
            set { SetProperty(ref _server, value); }
        }

        public string Network
        {
            get { return _network; }
            set { SetProperty(ref _network, value); }
        }

        public IMvxCommand Greet { get; }

        public IMvxCommand Pick { get; }

        public IMvxCommand Clear { get; }

        public override async Task Initialize()
        {
            var address = Environment.GetEnvironmentVariable("PHOENIX_BASE_ADDRESS");
            try
            {
                using (var client = new HttpClient())
                {
                    var answer = XElement.Parse(await client.GetStringAsync(address + "/cacheVersion.php"));
                    Server = "Server: cache version " + (string)answer.Element("version");
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException)
            {
                Server = "Server: unreachable";
            }
        }
    }
}
