using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace  DrawCanvas.Utility
{
	public enum DrawCanvasState {
		Start,
		Move,
		End
	}
}
