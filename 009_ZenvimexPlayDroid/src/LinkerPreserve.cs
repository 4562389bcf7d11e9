using System;
using Akavache.Sqlite3;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Zenvimex.Play.Droid
{
  /// <summary>
  /// Referencing the SQLite blob cache type keeps the linker from stripping it; the static
  /// constructor throws if this class is ever touched at run time.
  /// </summary>
  [Preserve]
  public static class LinkerPreserve
  {
    static LinkerPreserve()
    {
      throw new Exception(typeof(SQLitePersistentBlobCache).FullName);
    }
  }

  /// <summary>
  /// Matched by name by the linker, so the attribute needs no members.
  /// </summary>
  public class PreserveAttribute : Attribute
  {
    public PreserveAttribute()
      : base()
    { 
    }
  }
}
