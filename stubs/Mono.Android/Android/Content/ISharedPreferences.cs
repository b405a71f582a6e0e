// Stand-in of the Android host (Mono.Android): a store of the app's settings.
namespace Android.Content
{
	public interface ISharedPreferences
	{
		bool GetBoolean(string key, bool defValue);
	}
}
