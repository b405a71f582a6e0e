// Stand-in of the Android host (Mono.Android): the phone's identity. It answers from the
// stand-in's settings below (defaults: the values of Android's emulator), which a test may change.
namespace Android.Telephony
{
	public class TelephonyManager : Java.Lang.Object
	{
		/// <summary>Stand-in setting: the IMEI.</summary>
		public static string HostDeviceId { get; set; } = "000000000000000";
		/// <summary>Stand-in setting: the IMSI.</summary>
		public static string HostSubscriberId { get; set; } = "310260000000000";
		/// <summary>Stand-in setting: the SIM's serial number.</summary>
		public static string HostSimSerialNumber { get; set; } = "89014103211118510720";
		/// <summary>Stand-in setting: the phone number.</summary>
		public static string HostLine1Number { get; set; } = "15555215554";

		/// <summary>The one service that Context.GetSystemService(TelephonyService) answers.</summary>
		internal static readonly TelephonyManager Service = new TelephonyManager();

		TelephonyManager()
		{
		}

		public string DeviceId { get { return HostDeviceId; } }
		public string SubscriberId { get { return HostSubscriberId; } }
		public string SimSerialNumber { get { return HostSimSerialNumber; } }
		public string Line1Number { get { return HostLine1Number; } }
	}
}
