// Stand-in of the Android host (Mono.Android): a font, loaded from the app's assets with SkiaSharp.
using System;
using SkiaSharp;

namespace Android.Graphics
{
	public class Typeface : Java.Lang.Object
	{
		internal readonly SKTypeface Font;

		Typeface(SKTypeface font)
		{
			Font = font;
		}

		/// <summary>The font in Assets/path; fails as on a phone when the asset is missing or no font.</summary>
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
		{
			SKTypeface font;
			try
			{
				font = SKTypeface.FromStream(mgr.Open(path));
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException("Font asset not found " + path, ex);
			}
			if (font == null)
				throw new InvalidOperationException("Font asset not found " + path);
			return new Typeface(font);
		}
	}
}
