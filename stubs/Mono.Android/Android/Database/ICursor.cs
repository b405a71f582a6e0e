// Stand-in of the Android host (Mono.Android): the rows a query answered.
namespace Android.Database
{
	public interface ICursor
	{
		int Count { get; }

		bool MoveToFirst();

		bool MoveToNext();

		/// <summary>The column's index, or -1 when the query has no such column.</summary>
		int GetColumnIndex(string columnName);

		/// <summary>The value as text; null for NULL.</summary>
		string GetString(int columnIndex);

		int GetInt(int columnIndex);

		long GetLong(int columnIndex);

		void Close();
	}
}
