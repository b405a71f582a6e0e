// Stand-in of the Android host (Mono.Android): a drawing path (a finger's stroke), over SkiaSharp.
using SkiaSharp;

namespace Android.Graphics
{
	public class Path : Java.Lang.Object
	{
		internal readonly SKPath Shape = new SKPath();

		public void MoveTo(float x, float y) { Shape.MoveTo(x, y); }

		public void LineTo(float x, float y) { Shape.LineTo(x, y); }
	}
}
