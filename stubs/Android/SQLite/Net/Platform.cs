// Stand-in for SQLite.Net-PCL's platform layer (SQLite.Net.Interop and its Xamarin.Android platform,
// SQLite.Net.Platform.XamarinAndroid): the platform and API types that an Android setup registers.
// The program's databases use sqlite-net-pcl, which needs no platform, so nothing resolves them.
namespace SQLite.Net.Interop
{
    public partial interface ISQLitePlatform
    {
    }

    public partial interface ISQLiteApi
    {
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public partial class SQLitePlatformAndroid : SQLite.Net.Interop.ISQLitePlatform
    {
    }

    public partial class SQLiteApiAndroid : SQLite.Net.Interop.ISQLiteApi
    {
    }
}
