// Stand-in of the Android host (Mono.Android): the app's default settings store, held in memory
// for the life of the process.
using System.Collections.Generic;

namespace Android.Preferences
{
	public class PreferenceManager : Java.Lang.Object
	{
		class SharedPreferences : Java.Lang.Object, Android.Content.ISharedPreferences
		{
			internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

			public bool GetBoolean(string key, bool defValue)
			{
				lock (Values)
				{
					object v;
					return Values.TryGetValue(key, out v) ? (bool)v : defValue;
				}
			}
		}

		static readonly SharedPreferences _default = new SharedPreferences();

		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
		{
			return _default;
		}
	}
}
