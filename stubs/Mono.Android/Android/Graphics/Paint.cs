// Stand-in of the Android host (Mono.Android): how shapes are drawn (colour, stroke), over SkiaSharp.
using SkiaSharp;

namespace Android.Graphics
{
	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }

		internal readonly SKPaint Sk = new SKPaint { Color = SKColors.Black, IsAntialias = false };

		public Color Color
		{
			get { return new Color(unchecked((int)(uint)Sk.Color)); }
			set { Sk.Color = value.ToSK(); }
		}

		public float StrokeWidth { get { return Sk.StrokeWidth; } set { Sk.StrokeWidth = value; } }

		public bool AntiAlias { get { return Sk.IsAntialias; } set { Sk.IsAntialias = value; } }

		public void SetStyle(Style style) { Sk.Style = (SKPaintStyle)(int)style; }
	}
}
