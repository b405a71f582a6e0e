// Stand-in of the Android host (Mono.Android): opens a database file, and creates or upgrades
// it by its version (PRAGMA user_version) as Android does, in a transaction.
using System;
using System.IO;

namespace Android.Database.Sqlite
{
	public abstract class SQLiteOpenHelper : Java.Lang.Object
	{
		readonly string _path;
		readonly int _version;
		SQLiteDatabase _database;

		/// <param name="name">the database file (an absolute path, or relative to the working folder); null for an in-memory database</param>
		protected SQLiteOpenHelper(Android.Content.Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
		{
			if (version < 1)
				throw new ArgumentException("Version must be >= 1, was " + version);
			_path = name == null ? null : System.IO.Path.GetFullPath(name);
			_version = version;
		}

		public abstract void OnCreate(SQLiteDatabase db);

		public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

		public SQLiteDatabase WritableDatabase { get { return Open(); } }

		public SQLiteDatabase ReadableDatabase { get { return Open(); } }

		public virtual void Close()
		{
			lock (this)
			{
				if (_database != null && _database.IsOpen)
					_database.Close();
				_database = null;
			}
		}

		SQLiteDatabase Open()
		{
			lock (this)
			{
				if (_database != null && _database.IsOpen)
					return _database;
				if (_path != null)
					Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_path));
				var db = new SQLiteDatabase(_path);
				try
				{
					int old_version = db.Version;
					if (old_version != _version)
					{
						if (old_version > _version)
							throw new InvalidOperationException("Can't downgrade database from version " + old_version + " to " + _version);
						db.ExecSQL("BEGIN");
						try
						{
							if (old_version == 0)
								OnCreate(db);
							else
								OnUpgrade(db, old_version, _version);
							db.Version = _version;
							db.ExecSQL("COMMIT");
						}
						catch
						{
							db.ExecSQL("ROLLBACK");
							throw;
						}
					}
				}
				catch
				{
					db.Close();
					throw;
				}
				return _database = db;
			}
		}
	}
}
