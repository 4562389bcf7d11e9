// Stand-in for MvvmCross 5 (MvvmCross.Platform.Converters): the named converter registry a setup fills.
namespace MvvmCross.Platform.Converters
{
    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);

        IMvxValueConverter Find(string name);
    }
}
