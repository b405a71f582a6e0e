// Stand-in of the Android host (Mono.Android): the phone's location service. Its providers are
// gps (fine), network and passive (coarse); which are switched on is the host setting
// EnabledProviders. Fixes come from the launcher's `gps` command through DeliverFix.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.Locations
{
	public class LocationManager : Java.Lang.Object
	{
		static readonly Dictionary<string, Accuracy> _providers = new Dictionary<string, Accuracy>
		{
			{ "gps", Accuracy.Fine }, { "network", Accuracy.Coarse }, { "passive", Accuracy.Coarse }
		};
		static readonly List<KeyValuePair<ILocationListener, string>> _listeners = new List<KeyValuePair<ILocationListener, string>>();

		/// <summary>The one service that Context.GetSystemService(LocationService) answers.</summary>
		internal static readonly LocationManager Service = new LocationManager();

		/// <summary>Host setting: the providers switched on (default gps).</summary>
		public static readonly List<string> EnabledProviders = new List<string> { "gps" };

		LocationManager()
		{
		}

		public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
		{
			return _providers.Where(p => criteria == null || criteria.Accuracy == Accuracy.NoRequirement || p.Value <= criteria.Accuracy)
				.Select(p => p.Key).Where(p => !enabledOnly || EnabledProviders.Contains(p)).ToList();
		}

		/// <summary>Registers the listener for the provider's fixes; a switched-off provider tells it so at once.</summary>
		public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
		{
			if (provider == null || !_providers.ContainsKey(provider))
				throw new ArgumentException("provider doesn't exist: " + provider);
			lock (_listeners)
			{
				_listeners.RemoveAll(l => l.Key == listener);
				_listeners.Add(new KeyValuePair<ILocationListener, string>(listener, provider));
			}
			if (!EnabledProviders.Contains(provider))
				Post(() => listener.OnProviderDisabled(provider));
		}

		public void RemoveUpdates(ILocationListener listener)
		{
			lock (_listeners)
				_listeners.RemoveAll(l => l.Key == listener);
		}

		static void Post(Action action)
		{
			var looper = SynchronizationContext.Current;
			if (looper != null)
				looper.Post(_ => action(), null);
			else
				action();
		}

		static List<KeyValuePair<ILocationListener, string>> Registered()
		{
			lock (_listeners)
				return _listeners.ToList();
		}

		/// <summary>Host hook (launcher `gps LAT LON ALT ACC BEARING`): a fix for every listener of a switched-on provider; returns how many got it.</summary>
		public static int DeliverFix(double latitude, double longitude, double altitude, float accuracy, float bearing)
		{
			int count = 0;
			foreach (var l in Registered().Where(l => EnabledProviders.Contains(l.Value)))
			{
				count++;
				l.Key.OnLocationChanged(new Location(l.Value)
				{
					Latitude = latitude, Longitude = longitude, Altitude = altitude, Accuracy = accuracy, Bearing = bearing
				});
			}
			return count;
		}
	}
}
