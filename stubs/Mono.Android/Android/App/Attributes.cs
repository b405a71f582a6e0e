// Stand-in of the Android host (Mono.Android): the manifest attributes the host reads.
using System;

namespace Android.App
{
	/// <summary>
	/// Inherited by subclasses here; Mono.Android declares ActivityAttribute with Inherited set to
	/// false.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public Type ManageSpaceActivity { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1
	}
}
