// Stand-in of the Android host (Mono.Android): decodes JPEG/PNG files into bitmaps, over SkiaSharp.
using System;
using SkiaSharp;

namespace Android.Graphics
{
	public class BitmapFactory : Java.Lang.Object
	{
		public class Options : Java.Lang.Object
		{
			/// <summary>Only measure: OutWidth/OutHeight are set and no bitmap is returned.</summary>
			public bool InJustDecodeBounds { get; set; }

			/// <summary>Decode 1/N of each side; N is rounded down to a power of 2.</summary>
			public int InSampleSize { get; set; }

			public int OutWidth { get; set; }

			public int OutHeight { get; set; }
		}

		public static Bitmap DecodeFile(string pathName)
		{
			return DecodeFile(pathName, null);
		}

		/// <summary>The decoded bitmap (immutable), or null when the file is missing or no image.</summary>
		public static Bitmap DecodeFile(string pathName, Options opts)
		{
			if (opts != null)
				opts.OutWidth = opts.OutHeight = -1;
			if (pathName == null || !System.IO.File.Exists(pathName))
				return null;
			using (var codec = SKCodec.Create(pathName))
			{
				if (codec == null)
					return null;
				int sample = 1;
				while (opts != null && sample * 2 <= opts.InSampleSize)
					sample *= 2;
				int width = Math.Max(1, codec.Info.Width / sample), height = Math.Max(1, codec.Info.Height / sample);
				if (opts != null)
				{
					opts.OutWidth = width;
					opts.OutHeight = height;
					if (opts.InJustDecodeBounds)
						return null;
				}
				var full = SKBitmap.Decode(codec, Bitmap.Info(codec.Info.Width, codec.Info.Height));
				if (full == null)
					return null;
				if (sample > 1)
				{
					var scaled = full.Resize(Bitmap.Info(width, height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None));
					full.Dispose();
					full = scaled;
				}
				return new Bitmap(full, false);
			}
		}
	}
}
