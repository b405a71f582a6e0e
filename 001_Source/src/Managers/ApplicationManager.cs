/*
 * Android application object that, when the process starts, sets up shared services in Utility:
 * app directories, the database helper, the async task manager and the display language. It also
 * keeps static references to the application context and to whichever activity last registered
 * itself.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Text;
using Android.Widget;
using Android.Graphics;

using TALVAVAN.DBUtilities;
using TALVAVAN.Utilities;
using TALVAVAN.Activities;

namespace TALVAVAN.Managers
{
	[Application(
		ManageSpaceActivity = typeof(BaseActivity),
		Theme = "@android:style/Theme.Light.NoTitleBar",
		Label = "TALVAVAN"
	)]
	class ApplicationManager : Application
	{
		private static Activity _activity;
		private static Context _context;

		public ApplicationManager (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		public override void OnCreate ()
		{
			base.OnCreate ();
			_context = ApplicationContext;
			// Android runs Application.OnCreate before any activity is created, so code elsewhere
			// can use these Utility members once it has finished.
			Utility.SetAppDirectories ();
			Utility.DBhelper = new DBHelper (Android.App.Application.Context);
			Utility.AsyncMgr = new AsyncTaskManager ();
			Utility.DisplayLanguage = Resources.Configuration.Locale.Language;
		}

		/// <summary>
		/// Holds only the last activity passed in, and nothing in this class clears it.
		/// </summary>
		public static void SetCurrentActivity (Activity activity)
		{
			_activity = activity;
		}

		public static Activity GetCurrentActivity ()
		{
			return _activity;
		}

		public static Context GetContext ()
		{
			return _context;
		}
	}
}
