/*
 * Option enums for the SQLite layer: bit flags for creating tables and opening connections, and
 * the kind of row change reported for a table.
 */
using System;

namespace SQLite
{
	[Flags]
	public enum CreateFlags
	{
		/// <summary>
		/// AllImplicit is 1 | 2 = 3, and AutoIncPK uses bit 4 so it combines with either.
		/// </summary>
		None 									= 0
		, ImplicitPK 							= 1
		, ImplicitIndex 						= 2
		, AllImplicit 							= ImplicitPK | ImplicitIndex
		, AutoIncPK 							= 4
	}

	public enum NotifyTableChangedAction
	{
		Insert 									= 0
		, Update
		, Delete
	}

	[Flags]
	public enum SQLiteOpenFlags
	{
		ReadOnly 								= 0x1
		, ReadWrite 							= 0x2
		, Create 								= 0x4
		, NoMutex 								= 0x8000
		, FullMutex 							= 0x10000
		, SharedCache 							= 0x20000
		, PrivateCache 							= 0x40000
		, ProtectionComplete 					= 0x00100000
		, ProtectionCompleteUnlessOpen 			= 0x00200000
		, ProtectionCompleteUntilFirstUserAuthentication = 0x00300000
		, ProtectionNone 						= 0x00400000
	}
}
