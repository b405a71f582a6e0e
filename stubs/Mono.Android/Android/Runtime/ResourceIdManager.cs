// Stand-in of the Android host (Mono.Android): Xamarin's resource id manager.
// On a phone it rewrites library resource ids at start; here the ids are already final.
namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}
