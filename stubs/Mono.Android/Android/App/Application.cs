// Stand-in of the Android host (Mono.Android): the process-wide application object.
using System;
using System.Threading;

namespace Android.App
{
	public class Application : Android.Content.ContextWrapper
	{
		/// <summary>The application's context, set by the host before OnCreate.</summary>
		public static Android.Content.Context Context { get; internal set; }

		/// <summary>The main thread's looper.</summary>
		public static SynchronizationContext SynchronizationContext { get { return Host.Looper; } }

		public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public virtual void OnCreate()
		{
		}
	}
}
