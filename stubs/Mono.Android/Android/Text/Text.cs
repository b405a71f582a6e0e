// Stand-in of the Android host (Mono.Android): Android.Text (styled text without its tags, text events).
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
	public interface ISpanned
	{
	}

	internal class SpannedString : Java.Lang.Object, ISpanned
	{
		readonly string _text;

		public SpannedString(string text)
		{
			_text = text;
		}

		public override string ToString()
		{
			return _text;
		}
	}

	public static class Html
	{
		/// <summary>The text without its tags; &lt;br&gt; and &lt;p&gt; break the line.</summary>
		public static ISpanned FromHtml(string source)
		{
			string text = Regex.Replace(source, @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
			return new SpannedString(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")));
		}
	}

	public interface IEditable
	{
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable)
		{
			Editable = editable;
		}

		public IEditable Editable { get; }
	}
}
