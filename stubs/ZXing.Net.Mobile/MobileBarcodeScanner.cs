// Stand-in of ZXing.Net.Mobile: the camera barcode scanner. Its camera is an image the host
// shows it (launcher `scan IMAGE` → SeeImage), decoded by ZXing.Net; Back or Cancel gives null.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace ZXing.Mobile
{
	public class MobileBarcodeScanner
	{
		static readonly object _lock = new object();
		static TaskCompletionSource<Result> _pending;

		public bool UseCustomOverlay { get; set; }

		public string TopText { get; set; }

		public string BottomText { get; set; }

		/// <summary>Opens the scanner; completes with the code it sees, or null when cancelled or no code is found.</summary>
		public Task<Result> Scan()
		{
			var scan = new TaskCompletionSource<Result>(TaskCreationOptions.RunContinuationsAsynchronously);
			Complete(null);
			lock (_lock)
				_pending = scan;
			return scan.Task;
		}

		public void Cancel()
		{
			Complete(null);
		}

		/// <summary>Host hook: true while a Scan() waits for the camera.</summary>
		public static bool IsScanning
		{
			get { lock (_lock) return _pending != null; }
		}

		/// <summary>Host hook (launcher `scan IMAGE`): the camera sees the PNG/JPEG image; the pending Scan()
		/// completes with ZXing.Net's decoding of it (null when it holds no code), which is returned too.</summary>
		public static Result SeeImage(string imagePath)
		{
			if (!IsScanning)
				throw new InvalidOperationException("no scanner is open");
			if (!File.Exists(imagePath))
				throw new FileNotFoundException("no such image", imagePath);
			Result result = Decode(imagePath);
			Complete(result);
			return result;
		}

		/// <summary>Host hook (Back on the scanner): the pending Scan() completes with null.</summary>
		public static void CancelScan()
		{
			Complete(null);
		}

		static void Complete(Result result)
		{
			TaskCompletionSource<Result> scan;
			lock (_lock)
			{
				scan = _pending;
				_pending = null;
			}
			if (scan != null)
				scan.TrySetResult(result);
		}

		static Result Decode(string imagePath)
		{
			using (var codec = SKCodec.Create(imagePath))
			{
				if (codec == null)
					return null;
				var info = new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Bgra8888, SKAlphaType.Unpremul);
				using (var pixels = SKBitmap.Decode(codec, info))
				{
					if (pixels == null)
						return null;
					var source = new RGBLuminanceSource(pixels.Bytes, pixels.Width, pixels.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
					var reader = new BarcodeReaderGeneric { AutoRotate = true };
					reader.Options.TryHarder = true;
					return reader.Decode(source);
				}
			}
		}
	}
}
