// Stand-in of the Android host (Mono.Android): a bundle of saved values.
using System.Collections.Generic;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public void PutInt(string key, int value) { _values[key] = value; }
		public void PutBoolean(string key, bool value) { _values[key] = value; }
		public void PutString(string key, string value) { _values[key] = value; }

		/// <summary>
		/// A key stored with another type throws InvalidCastException in this stub, whereas Android
		/// logs a warning and returns the default.
		/// </summary>
		public int GetInt(string key) { object v; return _values.TryGetValue(key, out v) ? (int)v : 0; }
		public int GetInt(string key, int default_value) { object v; return _values.TryGetValue(key, out v) ? (int)v : default_value; }
		public bool GetBoolean(string key) { object v; return _values.TryGetValue(key, out v) && (bool)v; }
		public bool GetBoolean(string key, bool default_value) { object v; return _values.TryGetValue(key, out v) ? (bool)v : default_value; }
		public string GetString(string key) { object v; return _values.TryGetValue(key, out v) ? (string)v : null; }
		public string GetString(string key, string default_value) { object v; return _values.TryGetValue(key, out v) ? (string)v : default_value; }
	}
}
