// Stand-in of the Android host (Mono.Android): android.net.Uri. A file's URI reads as on a phone,
// "file:///abs/path" with the path percent-encoded as Uri.encode(path, "/") does.
using System.Text;

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string _uri;

		Uri(string uri)
		{
			_uri = uri;
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public static Uri FromFile(Java.IO.File file)
		{
			return new Uri("file://" + Encode(file.AbsolutePath));
		}

		/// <summary>The part before the first ':', when no '/', '?' or '#' comes before it; else null.</summary>
		public string Scheme
		{
			get
			{
				int colon = _uri.IndexOf(':');
				int other = _uri.IndexOfAny(new[] { '/', '?', '#' });
				return colon > 0 && (other < 0 || colon < other) ? _uri.Substring(0, colon) : null;
			}
		}

		/// <summary>The decoded path of a hierarchical URI (after the authority, before '?' and '#'); null for an opaque one.</summary>
		public string Path
		{
			get
			{
				string scheme = Scheme;
				string part = scheme == null ? _uri : _uri.Substring(scheme.Length + 1);
				int end = part.IndexOfAny(new[] { '?', '#' });
				if (end >= 0)
					part = part.Substring(0, end);
				if (scheme != null && !part.StartsWith("/"))
					return null;
				if (part.StartsWith("//"))
				{
					int slash = part.IndexOf('/', 2);
					part = slash < 0 ? string.Empty : part.Substring(slash);
				}
				return System.Uri.UnescapeDataString(part);
			}
		}

		public override string ToString()
		{
			return _uri;
		}

		static string Encode(string s)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "_-!.~'()*/".IndexOf(c) >= 0)
					sb.Append(c);
				else
					sb.Append('%').Append(b.ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
