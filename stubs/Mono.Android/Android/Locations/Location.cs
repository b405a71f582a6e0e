// Stand-in of the Android host (Mono.Android): one location fix.
namespace Android.Locations
{
	public class Location : Java.Lang.Object
	{
		public Location(string provider)
		{
			Provider = provider;
		}

		public string Provider { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Altitude { get; set; }
		/// <summary>Metres.</summary>
		public float Accuracy { get; set; }
		/// <summary>Degrees east of north.</summary>
		public float Bearing { get; set; }
	}
}
