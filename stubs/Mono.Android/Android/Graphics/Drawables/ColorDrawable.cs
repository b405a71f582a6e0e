// Stand-in of the Android host (Mono.Android): drawables, painted onto a canvas.
namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public abstract void Draw(Canvas canvas);
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color)
		{
			Color = color;
		}

		public Color Color { get; set; }

		public override void Draw(Canvas canvas)
		{
			canvas.DrawColor(Color);
		}
	}
}
