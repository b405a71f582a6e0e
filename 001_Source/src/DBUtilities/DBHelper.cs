/*
 * Opens the SQLite database at Utility.DatabasePath, creating the definition and instance tables
 * and their indexes when the file is new and rebuilding them on a version change.
 */
using System;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using TALVAVAN.Utilities;


namespace TALVAVAN.DBUtilities
{
	public class DBHelper : SQLiteOpenHelper
	{
		private const int DatabaseVersion = 1;

		public DBHelper(Context context) 
			: base(context, Utility.DatabasePath, null, DatabaseVersion)
		{			
		}

		public override void  OnCreate(SQLiteDatabase database)
		{            
			try
			{
				// Tables are created before the indexes that refer to them; if a statement fails,
				// the error is only logged and later statements are skipped.
				database.ExecSQL(DBConstants.TABLE_DEF_CREATE_STRING);				
				database.ExecSQL(DBConstants.TABLE_INST_CREATE_STRING);				
				database.ExecSQL(DBConstants.INDEX_DEF_CREATE_STRING);				
				database.ExecSQL(DBConstants.INDEX_INST_CREATE_STRING);				
			}
			catch (Exception ex)
			{				
				Utility.Log("OnCreate (DBHelper): " + ex.ToString());
			}
		}

		/// <summary>
		/// An upgrade drops both tables and recreates them, discarding all stored definitions and
		/// instances; raising DatabaseVersion triggers this.
		/// </summary>
		public override void OnUpgrade(SQLiteDatabase database, int old_version, int new_version)
		{            			
			DropDatabase (database);
			OnCreate (database);
		}

		private void DropDatabase(SQLiteDatabase database)
		{
			database.ExecSQL (DBConstants.TABLE_DEF_DROP_STRING);
			database.ExecSQL (DBConstants.TABLE_INST_DROP_STRING);
		}
	}
}
