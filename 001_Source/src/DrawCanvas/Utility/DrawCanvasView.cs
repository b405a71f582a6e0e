/*
 * Collects finger strokes as a list of paths and renders them into a bitmap for saving. Each
 * touch-down starts a new Path that later move and up events extend, and Clear swaps in an empty
 * CanvasData. CanvasDrawCacheBitmap paints the background colour, then any background bitmap, then
 * every stored path with the current stroke colour and width.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace  DrawCanvas.Utility
{
	/// <summary>
	/// Phase of the stroke in progress: Start on touch-down, Move while dragging, End after lift.
	/// </summary>
	public enum DrawCanvasState {
		Start,
		Move,
		End
	}
}

namespace DrawCanvas.Utility
{
	/// <summary>
	/// The strokes drawn on a DrawCanvasView, one path each.
	/// </summary>
	public class CanvasData
	{
		public System.Collections.Generic.List<Path> Paths = new System.Collections.Generic.List<Path>();
	}

	/// <summary>
	/// A view that records touch strokes as paths and draws them over its background (a colour or a bitmap).
	/// </summary>
	public class DrawCanvasView : View
	{
		#region Members

		private Bitmap _background_bitmap;
		private Path _current_path;
		private DrawCanvasState _state = DrawCanvasState.End;

		public CanvasData CanvasData { get; private set; }
		public Color BackGroundColour { get; set; }
		public Color StrokeColour { get; set; }
		public float StrokeWidth { get; set; }

		#endregion

		public DrawCanvasView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			CanvasData = new CanvasData();
			BackGroundColour = Color.White;
			StrokeColour = Color.Black;
			StrokeWidth = 5;
		}

		public DrawCanvasView(Context context, Bitmap background_bitmap) : this(context, (IAttributeSet)null)
		{
			_background_bitmap = background_bitmap;
		}

		public override bool OnTouchEvent(MotionEvent motion_event)
		{
			switch (motion_event.Action)
			{
				// The path joins the list at touch-down, so a single tap already counts as a
				// stroke for the signature save check.
				case MotionEventActions.Down:
					_state = DrawCanvasState.Start;
					_current_path = new Path();
					_current_path.MoveTo(motion_event.GetX(), motion_event.GetY());
					CanvasData.Paths.Add(_current_path);
					break;
				case MotionEventActions.Move:
					_state = DrawCanvasState.Move;
					_current_path.LineTo(motion_event.GetX(), motion_event.GetY());
					break;
				case MotionEventActions.Up:
					_state = DrawCanvasState.End;
					_current_path.LineTo(motion_event.GetX(), motion_event.GetY());
					break;
			}

			// Returning true keeps the view receiving the rest of the gesture; Invalidate requests
			// a redraw after each event.
			Invalidate();
			return true;
		}

		public void Clear()
		{
			// A new object rather than an emptied list, so a CanvasData reference taken earlier
			// still holds the old paths.
			CanvasData = new CanvasData();
			Invalidate();
		}

		/// <summary>
		/// The background with the strokes drawn over it, at the background bitmap's size when there is one.
		/// </summary>
		public Bitmap CanvasDrawCacheBitmap()
		{
			// Example: with no background bitmap and an 800 by 400 view the result is 800 by 400;
			// with a background bitmap, its size is used whatever the view's size.
			Bitmap bitmap = _background_bitmap != null
				? Bitmap.CreateBitmap(_background_bitmap.Width, _background_bitmap.Height, Bitmap.Config.Argb8888)
				: Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
			Canvas canvas = new Canvas(bitmap);
			canvas.DrawColor(BackGroundColour);
			if (_background_bitmap != null)
			{
				canvas.DrawBitmap(_background_bitmap, 0, 0, null);
			}

			Paint paint = new Paint();
			paint.AntiAlias = true;
			paint.Color = StrokeColour;
			paint.StrokeWidth = StrokeWidth;
			paint.SetStyle(Paint.Style.Stroke);
			// Stroke colour and width are read at render time, so changing them recolours every
			// stroke, not just later ones.
			foreach (Path path in CanvasData.Paths)
			{
				canvas.DrawPath(path, paint);
			}

			return bitmap;
		}
	}
}
