/*
 * References Akavache's SQLite blob cache type inside the static constructor of a Preserve-marked
 * class.
 */
using System;

namespace Zenvimex.Play.Droid
{
	[Preserve]
	public static class LinkerPreserve
	{
		static LinkerPreserve()
		{
			throw new Exception(typeof(Akavache.Sqlite3.SQLitePersistentBlobCache).FullName);
		}
	}

	public class PreserveAttribute : Attribute
	{
	}
}
