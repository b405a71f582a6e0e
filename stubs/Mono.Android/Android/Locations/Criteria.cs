// Stand-in of the Android host (Mono.Android): what a location provider must offer.
namespace Android.Locations
{
	public enum Accuracy
	{
		NoRequirement = 0,
		Fine = 1,
		Coarse = 2
	}

	public enum Availability
	{
		OutOfService = 0,
		TemporarilyUnavailable = 1,
		Available = 2
	}

	public class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }
	}
}
