// Stand-in for Xamarin.Android's Android.Content.ContentResolver and Android.Database.ICursor, as the
// Play app's TV scan service reads the TV's channel and programme provider. A query goes to the
// provider that the host installed for the URI's authority (ActivityThread.AddContentProvider), or
// answers null, as Android does for an authority that no provider serves.
using Android.Database;

namespace Android.Content
{
    public abstract partial class Context
    {
        ContentResolver _contentResolver;

        public virtual ContentResolver ContentResolver => _contentResolver ?? (_contentResolver = new ContentResolver());
    }

    public partial class ContentResolver : Java.Lang.Object
    {
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return Android.App.ActivityThread.Current?.ContentProvider(uri?.Authority)?.Invoke(uri, projection);
        }
    }
}

namespace Android.Database
{
    public partial interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }

        bool MoveToNext();

        int GetInt(int columnIndex);

        long GetLong(int columnIndex);

        string GetString(int columnIndex);

        void Close();
    }
}
