// Stand-in of the Android host (Mono.Android): the intent actions and extras of the media store
// and of the settings screens, with Android's values.
namespace Android.Provider
{
	public class MediaStore : Java.Lang.Object
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}

	public class Settings : Java.Lang.Object
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
	}
}
