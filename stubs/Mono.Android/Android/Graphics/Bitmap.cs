// Stand-in of the Android host (Mono.Android): a bitmap of ARGB pixels, over SkiaSharp.
using System;
using SkiaSharp;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		public enum Config
		{
			Argb8888 = 5
		}

		public enum CompressFormat
		{
			Jpeg = 0,
			Png = 1
		}

		SKBitmap _pixels;

		internal Bitmap(SKBitmap pixels, bool mutable)
		{
			_pixels = pixels;
			IsMutable = mutable;
		}

		internal SKBitmap Pixels
		{
			get
			{
				if (_pixels == null)
					throw new InvalidOperationException("Can't use a recycled bitmap");
				return _pixels;
			}
		}

		public int Width { get { return Pixels.Width; } }

		public int Height { get { return Pixels.Height; } }

		public bool IsMutable { get; private set; }

		public bool IsRecycled { get { return _pixels == null; } }

		internal static SKImageInfo Info(int width, int height)
		{
			return new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
		}

		/// <summary>A new mutable bitmap, every pixel transparent.</summary>
		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			if (width <= 0 || height <= 0)
				throw new ArgumentException("width and height must be > 0");
			var pixels = new SKBitmap(Info(width, height));
			pixels.Erase(SKColors.Transparent);
			return new Bitmap(pixels, true);
		}

		public Bitmap Copy(Config config, bool isMutable)
		{
			// The config argument is ignored and the copy takes the platform colour type with
			// premultiplied alpha, whereas Android copies the pixels into the requested config.
			var copy = new SKBitmap(Info(Width, Height));
			if (!Pixels.CopyTo(copy, copy.ColorType))
				return null;
			return new Bitmap(copy, isMutable);
		}

		/// <summary>The pixel as 0xAARRGGBB (unpremultiplied).</summary>
		public int GetPixel(int x, int y)
		{
			if (x < 0 || y < 0 || x >= Width || y >= Height)
				throw new ArgumentException("x and y must be inside the bitmap");
			return unchecked((int)(uint)Pixels.GetPixel(x, y));
		}

		/// <summary>Writes the bitmap as JPEG (no alpha) or PNG to the stream.</summary>
		public bool Compress(CompressFormat format, int quality, System.IO.Stream stream)
		{
			if (quality < 0 || quality > 100)
				throw new ArgumentException("quality must be 0..100");
			var skformat = format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : SKEncodedImageFormat.Png;
			using (var image = SKImage.FromBitmap(Pixels))
			using (var data = image.Encode(skformat, quality))
			{
				if (data == null)
					return false;
				data.SaveTo(stream);
				return true;
			}
		}

		public void Recycle()
		{
			if (_pixels != null)
				_pixels.Dispose();
			_pixels = null;
		}
	}
}
