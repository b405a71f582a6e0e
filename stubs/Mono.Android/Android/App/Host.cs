// Stand-in of the Android host: the phone's side of the process (services, looper, screens).
// The launcher (stubs/Launcher) and the tests drive the app through this class.
using System;
using System.Collections.Generic;

namespace Android.App
{
	public static partial class Host
	{
		static readonly Dictionary<string, Func<Android.Content.Context, Java.Lang.Object>> _services = new Dictionary<string, Func<Android.Content.Context, Java.Lang.Object>>();

		/// <summary>Registers the factory of a system service (location, phone, layout_inflater ...).</summary>
		public static void RegisterService(string name, Func<Android.Content.Context, Java.Lang.Object> factory)
		{
			_services[name] = factory;
		}

		/// <summary>A registered factory's service; else the stand-in's own devices (location, phone); else null.</summary>
		public static Java.Lang.Object GetService(Android.Content.Context context, string name)
		{
			Func<Android.Content.Context, Java.Lang.Object> factory;
			if (_services.TryGetValue(name, out factory))
				return factory(context);
			switch (name)
			{
				case Android.Content.Context.LocationService: return Android.Locations.LocationManager.Service;
				case Android.Content.Context.TelephonyService: return Android.Telephony.TelephonyManager.Service;
				default: return null;
			}
		}
	}
}
