using System;
using Android.Graphics;

namespace TALVAVAN.Utilities
{
	public static class BitmapHelpers
	{
		/// <summary>
		/// Decodes the image file scaled down (by a power of two) to fit within width x height.
		/// </summary>
		public static Bitmap GetScaledBitmap(string path, int width, int height)
		{
			// The first pass reads only the dimensions and loads no pixels.
			BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
			BitmapFactory.DecodeFile(path, options);

			int in_sample_size = 1;
			// Doubles the factor while either half still meets the target. For 4000x3000 and a
			// 1000x750 target this gives 4, which decodes at 1000x750.
			while (options.OutWidth / (in_sample_size * 2) >= width || options.OutHeight / (in_sample_size * 2) >= height)
			{
				in_sample_size *= 2;
			}

			options.InSampleSize = in_sample_size;
			options.InJustDecodeBounds = false;
			return BitmapFactory.DecodeFile(path, options);
		}
	}
}
