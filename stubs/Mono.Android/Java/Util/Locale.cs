// Stand-in of the Android host (Mono.Android): java.util.Locale.
namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		public Locale(string language)
		{
			Language = language;
		}

		public string Language { get; }
	}
}
