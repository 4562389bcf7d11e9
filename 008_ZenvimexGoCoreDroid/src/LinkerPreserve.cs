using System;

namespace Zenvimex.Go.Core.Droid
{
    /// <summary>
    /// This object is very important! Adding third-party dependencies to a project will allow linking to know that those things needed to be preserved at build time, Even then, it is
    /// advisable to add your own code to add preserved assembly here. You can then access any preserved item in the mobiles app to call this object for as many items as you need
    /// preserved. The linker will do the rest.
    /// </summary>
    [PreserveAttribute]
    public static class LinkerPreserve
    {
        /// <summary>
        /// Referencing the type keeps the Akavache SQLite assembly from being linked away; the
        /// class is never meant to be initialised, so the constructor throws.
        /// </summary>
        static LinkerPreserve()
        {
            // This causes linker to not to remove Akavache.Sqlite3 assembly
            throw new Exception(typeof(Akavache.Sqlite3.SQLitePersistentBlobCache).FullName);
        }
    }

    /// <summary>
    /// The linker matches preserve attributes by name, so this local type is enough to mark
    /// members.
    /// </summary>
    public class PreserveAttribute : System.Attribute
    {
        public PreserveAttribute()
        {
        }
    }


}
