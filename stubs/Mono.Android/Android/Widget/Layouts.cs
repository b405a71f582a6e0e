// Stand-in of the Android host (Mono.Android): layout containers and their parameters.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}

		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}

		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}

	public enum LayoutRules
	{
		LeftOf = 0,
		RightOf = 1,
		Below = 3,
		AlignParentLeft = 9,
		AlignParentRight = 11,
		CenterHorizontal = 14,
		CenterVertical = 15,
		CenterInParent = 13
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}

		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			public LayoutParams(ViewGroup.LayoutParams source) : base(source.Width, source.Height)
			{
			}

			/// <summary>
			/// Both AddRule overloads record nothing here, so views are not arranged by these rules
			/// as Android's RelativeLayout arranges them.
			/// </summary>
			public void AddRule(LayoutRules verb) { }
			public void AddRule(LayoutRules verb, int anchor) { }
		}
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context)
		{
		}

		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
	}
}
