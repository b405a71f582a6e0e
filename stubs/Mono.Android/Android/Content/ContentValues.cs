// Stand-in of the Android host (Mono.Android): column values for an insert or an update.
using System.Collections.Generic;

namespace Android.Content
{
	public class ContentValues : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public void Put(string key, string value) { Values[key] = value; }

		public void Put(string key, int value) { Values[key] = value; }
	}
}
