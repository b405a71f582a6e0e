// Stand-in of the Android host (Mono.Android): draws onto a mutable bitmap, over SkiaSharp.
using System;
using SkiaSharp;

namespace Android.Graphics
{
	public class Canvas : Java.Lang.Object
	{
		readonly SKCanvas _canvas;

		public Canvas(Bitmap bitmap)
		{
			if (!bitmap.IsMutable)
				throw new InvalidOperationException("Immutable bitmap passed to Canvas constructor");
			_canvas = new SKCanvas(bitmap.Pixels);
		}

		/// <summary>Fills the whole bitmap with the colour (source-over, as Android).</summary>
		public void DrawColor(Color color)
		{
			_canvas.DrawColor(color.ToSK(), SKBlendMode.SrcOver);
			_canvas.Flush();
		}

		public void DrawPath(Path path, Paint paint)
		{
			_canvas.DrawPath(path.Shape, paint.Sk);
			_canvas.Flush();
		}

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
			_canvas.DrawBitmap(bitmap.Pixels, left, top, paint == null ? null : paint.Sk);
			_canvas.Flush();
		}
	}
}
