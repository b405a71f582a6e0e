// Stand-in of the Android host (Mono.Android): Android.Util (attribute sets of inflated views, display metrics).
using System.Collections.Generic;

namespace Android.Util
{
	/// <summary>The attributes of a layout element, by name without namespace (id, text, ...).</summary>
	public interface IAttributeSet
	{
		string GetAttributeValue(string ns, string name);
	}

	public class AttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly Dictionary<string, string> _values;

		public AttributeSet(Dictionary<string, string> values)
		{
			_values = values;
		}

		public string GetAttributeValue(string ns, string name)
		{
			string value;
			return _values.TryGetValue(name, out value) ? value : null;
		}
	}

	/// <summary>The system log: written to the standard error stream.</summary>
	public static class Log
	{
		public static int Info(string tag, string message)
		{
			System.Console.Error.WriteLine("I/" + tag + ": " + message);
			return 0;
		}
	}

	/// <summary>The phone's screen: a 720x1280 portrait display.</summary>
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels = 720;
		public int HeightPixels = 1280;
		public float Density = 2f;
	}
}
