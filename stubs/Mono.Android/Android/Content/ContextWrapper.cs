// Stand-in of the Android host (Mono.Android): a context with the app's resources and assets.
using System;

namespace Android.Content
{
	public partial class Context
	{
		/// <summary>
		/// All contexts share one Resources object here; on Android each activity gets its own.
		/// </summary>
		public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Instance; } }

		public Android.Content.Res.AssetManager Assets { get { return Android.Content.Res.AssetManager.Instance; } }

		public Context ApplicationContext { get { return Android.App.Application.Context; } }

		public string GetString(int id)
		{
			return Resources.GetString(id);
		}

		public string GetString(int id, params Java.Lang.Object[] args)
		{
			return Resources.GetString(id, args);
		}

		public virtual void StartActivity(Intent intent)
		{
			Android.App.Host.StartActivity(this, intent, -1, null);
		}
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper()
		{
		}

		public ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
