// Stand-in of the Android host (Mono.Android): an open SQLite database, over Microsoft.Data.Sqlite.
// As on Android, each call runs one statement, `?` arguments are bound by position
// (query and where arguments as text), and Insert returns -1 when the row is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace Android.Database.Sqlite
{
	public sealed class SQLiteDatabase : Java.Lang.Object
	{
		/// <summary>Android's cursor factory; the stand-in always makes its own cursors.</summary>
		public interface ICursorFactory
		{
		}

		readonly SqliteConnection _connection;
		readonly object _lock = new object();

		internal SQLiteDatabase(string path)
		{
			var builder = new SqliteConnectionStringBuilder { DataSource = path ?? ":memory:" };
			_connection = new SqliteConnection(builder.ToString());
			_connection.Open();
			raw.sqlite3_busy_timeout(_connection.Handle, 30000);
		}

		public bool IsOpen { get { return _connection.State == System.Data.ConnectionState.Open; } }

		internal int Version
		{
			get { return (int)(long)Run("PRAGMA user_version", null).Item2[0][0]; }
			set { ExecSQL("PRAGMA user_version = " + value); }
		}

		public void ExecSQL(string sql)
		{
			Run(sql, null);
		}

		public ICursor RawQuery(string sql, string[] selectionArgs)
		{
			var result = Run(sql, selectionArgs);
			return new SQLiteCursor(result.Item1, result.Item2);
		}

		/// <summary>The new row's id, or -1 when SQLite refuses the row (a constraint, a missing table ...).</summary>
		public long Insert(string table, string nullColumnHack, Android.Content.ContentValues values)
		{
			var columns = values.Values.Keys.ToList();
			string sql = columns.Count == 0
				? "INSERT INTO " + table + " (" + nullColumnHack + ") VALUES (NULL)"
				: "INSERT INTO " + table + " (" + string.Join(",", columns) + ") VALUES (" + string.Join(",", columns.Select(c => "?")) + ")";
			try
			{
				Run(sql, values.Values.Values.ToArray());
				return raw.sqlite3_last_insert_rowid(_connection.Handle);
			}
			catch (SqliteException ex)
			{
				Console.Error.WriteLine("SQLiteDatabase: Error inserting into " + table + ": " + ex.Message);
				return -1;
			}
		}

		/// <summary>The number of rows changed.</summary>
		public int Update(string table, Android.Content.ContentValues values, string whereClause, string[] whereArgs)
		{
			var columns = values.Values.Keys.ToList();
			string sql = "UPDATE " + table + " SET " + string.Join(",", columns.Select(c => c + "=?"))
				+ (string.IsNullOrEmpty(whereClause) ? string.Empty : " WHERE " + whereClause);
			var args = values.Values.Values.Concat(whereArgs ?? new string[0]).ToArray();
			Run(sql, args);
			return raw.sqlite3_changes(_connection.Handle);
		}

		public void Close()
		{
			lock (_lock)
				_connection.Close();
		}

		// Prepares one statement, binds the arguments by position, and reads every row.
		Tuple<string[], List<object[]>> Run(string sql, object[] args)
		{
			lock (_lock)
			{
				if (!IsOpen)
					throw new InvalidOperationException("attempt to re-open an already-closed object: SQLiteDatabase");
				sqlite3 db = _connection.Handle;
				sqlite3_stmt stmt;
				Check(raw.sqlite3_prepare_v2(db, sql, out stmt), db);
				if (stmt == null || stmt.IsInvalid)
					return Tuple.Create(new string[0], new List<object[]>());
				try
				{
					for (int i = 0; args != null && i < args.Length; i++)
					{
						object a = args[i];
						// Only int values bind as integers, and every other non-null value is
						// bound as its ToString text, so a long, double, bool or byte array from
						// ContentValues is stored as text. Android binds each of these by its own
						// type.
						int rc = a == null ? raw.sqlite3_bind_null(stmt, i + 1)
							: a is int ? raw.sqlite3_bind_int64(stmt, i + 1, (int)a)
							: raw.sqlite3_bind_text(stmt, i + 1, a.ToString());
						Check(rc, db);
					}
					int count = raw.sqlite3_column_count(stmt);
					var columns = new string[count];
					for (int c = 0; c < count; c++)
						columns[c] = raw.sqlite3_column_name(stmt, c).utf8_to_string();
					var rows = new List<object[]>();
					int step;
					while ((step = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
					{
						var row = new object[count];
						for (int c = 0; c < count; c++)
							row[c] = Read(stmt, c);
						rows.Add(row);
					}
					if (step != raw.SQLITE_DONE)
						Check(step, db);
					return Tuple.Create(columns, rows);
				}
				finally
				{
					stmt.Dispose();
				}
			}
		}

		static object Read(sqlite3_stmt stmt, int c)
		{
			switch (raw.sqlite3_column_type(stmt, c))
			{
				case raw.SQLITE_INTEGER: return raw.sqlite3_column_int64(stmt, c);
				case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(stmt, c);
				case raw.SQLITE_TEXT: return raw.sqlite3_column_text(stmt, c).utf8_to_string();
				case raw.SQLITE_BLOB: return raw.sqlite3_column_blob(stmt, c).ToArray();
				default: return null;
			}
		}

		static void Check(int rc, sqlite3 db)
		{
			if (rc != raw.SQLITE_OK)
				SqliteException.ThrowExceptionForRC(rc, db);
		}
	}
}
