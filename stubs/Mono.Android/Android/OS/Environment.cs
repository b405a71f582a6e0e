// Stand-in of the Android host (Mono.Android): the phone's storage. Its external storage is the
// folder named by the environment variable TALVAVAN_STORAGE (default ./sdcard), made absolute.
namespace Android.OS
{
	public class Environment : Java.Lang.Object
	{
		public static Java.IO.File ExternalStorageDirectory
		{
			get
			{
				string folder = System.Environment.GetEnvironmentVariable("TALVAVAN_STORAGE");
				folder = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "sdcard" : folder);
				System.IO.Directory.CreateDirectory(folder);
				return new Java.IO.File(folder);
			}
		}
	}
}
