// Stand-in of the Android host (Mono.Android): the package manager. The phone has a camera app.
using System.Collections.Generic;

namespace Android.Content.PM
{
	public enum PackageInfoFlags
	{
		MatchDefaultOnly = 0x10000
	}

	public class ResolveInfo : Java.Lang.Object
	{
	}

	public class PackageManager : Java.Lang.Object
	{
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			return intent.Action == "android.media.action.IMAGE_CAPTURE" ? new List<ResolveInfo> { new ResolveInfo() } : new List<ResolveInfo>();
		}
	}
}

namespace Android.Content
{
	public partial class Context
	{
		public Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();
	}
}
