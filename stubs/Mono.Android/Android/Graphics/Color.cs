// Stand-in of the Android host (Mono.Android): a colour as 0xAARRGGBB.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int _argb;

		public Color(int argb)
		{
			_argb = argb;
		}

		public byte A { get { return (byte)(_argb >> 24); } }
		public byte R { get { return (byte)(_argb >> 16); } }
		public byte G { get { return (byte)(_argb >> 8); } }
		public byte B { get { return (byte)_argb; } }

		public static implicit operator int(Color color) { return color._argb; }

		public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }
		public static Color White { get { return new Color(unchecked((int)0xFFFFFFFF)); } }
		public static Color Transparent { get { return new Color(0); } }

		static readonly Dictionary<string, uint> _names = new Dictionary<string, uint>
		{
			{ "black", 0xFF000000 }, { "darkgray", 0xFF444444 }, { "gray", 0xFF888888 }, { "lightgray", 0xFFCCCCCC },
			{ "white", 0xFFFFFFFF }, { "red", 0xFFFF0000 }, { "green", 0xFF00FF00 }, { "blue", 0xFF0000FF },
			{ "yellow", 0xFFFFFF00 }, { "cyan", 0xFF00FFFF }, { "magenta", 0xFFFF00FF }, { "aqua", 0xFF00FFFF },
			{ "fuchsia", 0xFFFF00FF }, { "darkgrey", 0xFF444444 }, { "grey", 0xFF888888 }, { "lightgrey", 0xFFCCCCCC },
			{ "lime", 0xFF00FF00 }, { "maroon", 0xFF800000 }, { "navy", 0xFF000080 }, { "olive", 0xFF808000 },
			{ "purple", 0xFF800080 }, { "silver", 0xFFC0C0C0 }, { "teal", 0xFF008080 }
		};

		/// <summary>"#RRGGBB", "#AARRGGBB" or a colour name, as android.graphics.Color.parseColor.</summary>
		public static Color ParseColor(string colorString)
		{
			uint v;
			if (colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
				&& uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
				return new Color(unchecked((int)(colorString.Length == 7 ? v | 0xFF000000 : v)));
			if (!colorString.StartsWith("#") && _names.TryGetValue(colorString.ToLowerInvariant(), out v))
				return new Color(unchecked((int)v));
			// An unknown string throws System.ArgumentException here, while Mono.Android raises
			// Java.Lang.IllegalArgumentException, which does not derive from it, so a catch that
			// works on this stub can miss on a phone.
			throw new ArgumentException("Unknown color");
		}

		internal SkiaSharp.SKColor ToSK() { return new SkiaSharp.SKColor(unchecked((uint)_argb)); }

		public override string ToString()
		{
			return string.Format("Color [A={0}, R={1}, G={2}, B={3}]", A, R, G, B);
		}
	}
}
