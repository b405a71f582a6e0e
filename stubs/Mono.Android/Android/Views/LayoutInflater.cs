// Stand-in of the Android host (Mono.Android): inflates the app's Resources/layout/NAME.axml.
// Element name = widget class (Android.Widget, Android.Views, Android.Support.V4.View) or the full
// C# type name of the app's own view, constructed with (Context, IAttributeSet); android:id and
// android:text (@string/...) are applied. Android's own list-row layouts are built here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace _android = "http://schemas.android.com/apk/res/android";
		static readonly string[] _namespaces = { "Android.Widget.", "Android.Views.", "Android.Support.V4.View." };
		readonly Context _context;

		LayoutInflater(Context context)
		{
			_context = context;
		}

		public static LayoutInflater From(Context context)
		{
			return new LayoutInflater(context);
		}

		public View Inflate(int resource, ViewGroup root)
		{
			return Inflate(resource, root, root != null);
		}

		public View Inflate(int resource, ViewGroup root, bool attach_to_root)
		{
			View view = Android.Resource.Layout.Build(_context, resource) ?? Build(XDocument.Load(_context.Resources.GetFile(resource)).Root);
			if (root != null && attach_to_root)
			{
				root.AddView(view);
				return root;
			}
			// When attach_to_root is false, root is ignored and no LayoutParameters are set;
			// Android uses root to build the view's layout parameters from its layout_width and
			// layout_height.
			return view;
		}

		View Build(XElement element)
		{
			Dictionary<string, string> values = element.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
			Type type = FindType(element.Name.LocalName);
			View view = (View)Activator.CreateInstance(type, _context, new Android.Util.AttributeSet(values));
			string value;
			// The view's own constructor still sees Id -1 and no text, since both are set after
			// construction; on Android the View and TextView constructors apply them from the
			// attributes.
			if (values.TryGetValue("id", out value))
				view.Id = _context.Resources.GetIdentifier(value);
			if (values.TryGetValue("text", out value) && view is TextView)
				((TextView)view).Text = _context.Resources.GetText(value);
			if (values.TryGetValue("visibility", out value))
				view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), value, true);
			foreach (XElement child in element.Elements())
				((ViewGroup)view).AddView(Build(child));
			return view;
		}

		static Type FindType(string name)
		{
			IEnumerable<string> names = name.Contains(".") ? new[] { name } : _namespaces.Select(n => n + name);
			foreach (string full_name in names)
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type type = assembly.GetType(full_name);
					if (type != null)
						return type;
				}
			}
			throw new InflateException("Binary XML file: Error inflating class " + name);
		}
	}

	public class InflateException : Exception
	{
		public InflateException(string message) : base(message)
		{
		}
	}
}

namespace Android
{
	/// <summary>Android's own resources that the app uses: the list-row layouts and their text view, a drawable.</summary>
	public static class Resource
	{
		public static class Drawable
		{
			public const int DialogFrame = 0x01080011;
		}

		public static class Id
		{
			public const int Text1 = 0x01020014;
		}

		public static class Layout
		{
			public const int SimpleListItem1 = 0x01090003;
			public const int SimpleListItemSingleChoice = 0x0109000f;
			public const int SimpleListItemMultipleChoice = 0x01090010;

			internal static Android.Views.View Build(Context context, int resource)
			{
				TextView view;
				if (resource == SimpleListItem1)
					view = new TextView(context);
				else if (resource == SimpleListItemSingleChoice || resource == SimpleListItemMultipleChoice)
					view = new CheckedTextView(context);
				else
					return null;
				view.Id = Id.Text1;
				return view;
			}
		}
	}
}
