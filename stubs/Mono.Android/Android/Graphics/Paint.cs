// Stand-in of the Android host (Mono.Android): how shapes are drawn (colour, stroke), over SkiaSharp.
using SkiaSharp;

namespace Android.Graphics
{
	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }

		public enum Join { Miter = 0, Round = 1, Bevel = 2 }

		public enum Cap { Butt = 0, Round = 1, Square = 2 }

		internal readonly SKPaint Sk = new SKPaint { Color = SKColors.Black, IsAntialias = false };

		public Color Color
		{
			get { return new Color(unchecked((int)(uint)Sk.Color)); }
			set { Sk.Color = value.ToSK(); }
		}

		public float StrokeWidth { get { return Sk.StrokeWidth; } set { Sk.StrokeWidth = value; } }

		public bool AntiAlias { get { return Sk.IsAntialias; } set { Sk.IsAntialias = value; } }

		public Join StrokeJoin { get { return (Join)(int)Sk.StrokeJoin; } set { Sk.StrokeJoin = (SKStrokeJoin)(int)value; } }

		public Cap StrokeCap { get { return (Cap)(int)Sk.StrokeCap; } set { Sk.StrokeCap = (SKStrokeCap)(int)value; } }

		public void SetStyle(Style style) { Sk.Style = (SKPaintStyle)(int)style; }
	}
}
