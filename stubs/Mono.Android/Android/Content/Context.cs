// Stand-in of the Android host (Mono.Android): the context that activities and the application share.
using System;

namespace Android.Content
{
	public abstract partial class Context : Java.Lang.Object
	{
		public const string LocationService = "location";
		public const string TelephonyService = "phone";
		public const string LayoutInflaterService = "layout_inflater";
		public const string InputMethodService = "input_method";

		protected Context()
		{
		}

		protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		/// <summary>The host's services by name; the stand-in's devices register here.</summary>
		public virtual Java.Lang.Object GetSystemService(string name)
		{
			return Android.App.Host.GetService(this, name);
		}
	}
}
