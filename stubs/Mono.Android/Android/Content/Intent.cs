// Stand-in of the Android host (Mono.Android): intents, their extras and flags.
using System;
using System.Collections.Generic;

namespace Android.Content
{
	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string CategoryHome = "android.intent.category.HOME";

		readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		/// <summary>
		/// The context is ignored and only the activity type is kept, whereas Android also takes
		/// the package from the context to name the component.
		/// </summary>
		public Intent(Context context, Type type)
		{
			ComponentType = type;
		}

		/// <summary>The activity class this intent names (null for a system action).</summary>
		public Type ComponentType { get; }
		public string Action { get; set; }
		public string Type { get; private set; }
		public Android.Net.Uri Data { get; private set; }
		public ActivityFlags Flags { get; private set; }
		public readonly List<string> Categories = new List<string>();

		public Intent AddCategory(string category)
		{
			Categories.Add(category);
			return this;
		}

		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		public Intent SetData(Android.Net.Uri data)
		{
			Data = data;
			return this;
		}

		public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
		public Intent PutExtra(string name, bool value) { _extras[name] = value; return this; }
		public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
		public Intent PutExtra(string name, Java.Lang.Object value) { _extras[name] = value; return this; }

		public int GetIntExtra(string name, int default_value)
		{
			object value;
			return _extras.TryGetValue(name, out value) && value is int ? (int)value : default_value;
		}

		public Java.Lang.Object GetParcelableExtra(string name)
		{
			object value;
			return _extras.TryGetValue(name, out value) ? value as Java.Lang.Object : null;
		}
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000,
		ClearTop = 0x04000000
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; }
	}
}
