// Stand-in of the Android host (Mono.Android): the app's resources, read from its Resources/ folder.
// An id is mapped back to its kind and name by reflection over the app's Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		static Resources _instance;
		readonly Dictionary<int, Tuple<string, string>> _names = new Dictionary<int, Tuple<string, string>>();
		readonly Dictionary<Tuple<string, string>, int> _ids = new Dictionary<Tuple<string, string>, int>();
		readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

		public static Resources Instance
		{
			get
			{
				if (_instance == null || _instance._assembly != Android.App.Host.AppAssembly)
					_instance = new Resources(Android.App.Host.AppAssembly);
				return _instance;
			}
		}

		readonly Assembly _assembly;

		/// <summary>The folder of the app's resource files (copied beside the app).</summary>
		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		Resources(Assembly assembly)
		{
			_assembly = assembly;
			Type resource = assembly == null ? null : assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Any(n => n.Name == "Id"));
			if (resource != null)
			{
				foreach (Type kind in resource.GetNestedTypes())
				{
					foreach (FieldInfo field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
					{
						int id = (int)field.GetValue(null);
						_names[id] = Tuple.Create(kind.Name.ToLowerInvariant(), field.Name);
						_ids[Tuple.Create(kind.Name.ToLowerInvariant(), field.Name)] = id;
					}
				}
			}
			// Only strings in the unqualified values folder are read, so locale folders such as
			// values-de are never used, whereas Android picks the folder that matches the
			// configuration's locale.
			string values = Path.Combine(Folder, "values");
			if (Directory.Exists(values))
			{
				foreach (string file in Directory.GetFiles(values, "*.xml"))
				{
					foreach (XElement element in XDocument.Load(file).Root.Elements("string"))
						_strings[(string)element.Attribute("name")] = element.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
				}
			}
		}

		public Configuration Configuration { get; } = new Configuration();

		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

		/// <summary>The kind (layout, id, string, menu ...) and name of an id.</summary>
		public Tuple<string, string> GetName(int id)
		{
			Tuple<string, string> name;
			if (!_names.TryGetValue(id, out name))
				throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			return name;
		}

		public string GetResourceEntryName(int id)
		{
			return GetName(id).Item2;
		}

		/// <summary>The id of "@kind/name" or "@+kind/name".</summary>
		public int GetIdentifier(string reference)
		{
			Match match = Regex.Match(reference, @"^@\+?(\w+)/(\w+)$");
			int id;
			return match.Success && _ids.TryGetValue(Tuple.Create(match.Groups[1].Value.ToLowerInvariant(), match.Groups[2].Value), out id) ? id : 0;
		}

		/// <summary>The file of a resource: Resources/KIND/NAME.*</summary>
		public string GetFile(int id)
		{
			Tuple<string, string> name = GetName(id);
			string folder = Path.Combine(Folder, name.Item1);
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, name.Item2 + ".*").FirstOrDefault() : null;
			if (file == null)
				throw new NotFoundException("Resource file " + name.Item1 + "/" + name.Item2);
			return file;
		}

		public string GetString(int id)
		{
			Tuple<string, string> name = GetName(id);
			string text;
			if (!_strings.TryGetValue(name.Item2, out text))
				throw new NotFoundException("String resource " + name.Item2);
			return text;
		}

		/// <summary>Resolves "@string/name" (or returns the text itself).</summary>
		public string GetText(string reference)
		{
			if (reference == null || !reference.StartsWith("@string/"))
				return reference;
			return GetString(GetIdentifier(reference));
		}

		/// <summary>Java's String.format for %s, %d, %f with or without an index (%1$s).</summary>
		public string GetString(int id, params Java.Lang.Object[] args)
		{
			int next = 0;
			// Only s, d and f conversions (with an optional n$ index and precision) and %% are
			// replaced. Any other specifier, such as %x, stays in the text unchanged, whereas
			// Java's formatter would convert it.
			return Regex.Replace(GetString(id), @"%(?:(\d+)\$)?(\.\d+)?([sdf%])", m =>
			{
				if (m.Groups[3].Value == "%")
					return "%";
				int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
				object value = args[index] == null ? null : (args[index].BoxedValue ?? args[index]);
				if (m.Groups[3].Value == "f" && value != null)
					return Convert.ToDouble(value).ToString("F" + (m.Groups[2].Success ? m.Groups[2].Value.Substring(1) : "6"), System.Globalization.CultureInfo.InvariantCulture);
				return value == null ? "null" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
			});
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message)
			{
			}
		}
	}

	public class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale { get; set; } = new Java.Util.Locale("en");
	}

	/// <summary>The app's Assets/ folder (copied beside the app).</summary>
	public class AssetManager : Java.Lang.Object
	{
		public static readonly AssetManager Instance = new AssetManager();

		public Stream Open(string file_name)
		{
			return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", file_name));
		}
	}
}
