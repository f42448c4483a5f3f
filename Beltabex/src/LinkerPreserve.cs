/*
 * References SQLitePersistentBlobCache via typeof for AOT compatibility; the static constructor
 * throws whenever it runs.
 */
using System;
using Akavache.Sqlite3;

namespace Beltabex
{
	[Preserve]
    public static class LinkerPreserve
    {

      static LinkerPreserve()
      {
        //IMPORTANT: here for AOT compat
        throw new Exception(typeof(SQLitePersistentBlobCache).FullName);
      }
    }
}
