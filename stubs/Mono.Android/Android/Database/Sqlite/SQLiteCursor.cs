// Stand-in of the Android host (Mono.Android): a cursor over the rows a query read,
// held in memory as Android's cursor window holds them (it outlives the database's Close).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Database.Sqlite
{
	public class SQLiteCursor : Java.Lang.Object, ICursor
	{
		readonly string[] _columns;
		readonly List<object[]> _rows;
		int _position = -1;

		internal SQLiteCursor(string[] columns, List<object[]> rows)
		{
			_columns = columns;
			_rows = rows;
		}

		public int Count { get { return _rows.Count; } }

		public bool MoveToFirst() { return MoveTo(0); }

		public bool MoveToNext() { return MoveTo(_position + 1); }

		bool MoveTo(int position)
		{
			_position = Math.Min(Math.Max(position, -1), _rows.Count);
			return _position >= 0 && _position < _rows.Count;
		}

		public int GetColumnIndex(string columnName)
		{
			return Array.FindIndex(_columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
		}

		object Value(int column)
		{
			if (_position < 0 || _position >= _rows.Count)
				throw new IndexOutOfRangeException("Index " + _position + " requested, with a size of " + _rows.Count);
			return _rows[_position][column];
		}

		public string GetString(int columnIndex)
		{
			object v = Value(columnIndex);
			if (v is byte[])
				throw new InvalidCastException("unable to convert BLOB to string");
			return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		public int GetInt(int columnIndex) { return (int)GetLong(columnIndex); }

		public long GetLong(int columnIndex)
		{
			object v = Value(columnIndex);
			long l;
			double d;
			if (v is long) return (long)v;
			if (v is double) return (long)(double)v;
			if (v is string && long.TryParse((string)v, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
			if (v is string && double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (long)d;
			// A blob, null or non-numeric text gives 0 here. Android also gives 0 for null, but it
			// throws when asked to read a blob as a number.
			return 0;
		}

		public void Close() { _rows.Clear(); }
	}
}
