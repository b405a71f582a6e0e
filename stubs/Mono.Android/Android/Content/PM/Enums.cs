// Stand-in of the Android host (Mono.Android): package-manager enums of the manifest.
namespace Android.Content.PM
{
	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		ReverseLandscape = 8,
		ReversePortrait = 9
	}
}
